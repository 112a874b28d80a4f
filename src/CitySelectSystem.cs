/*
 * Runs the start-city screen. One card per start city is spawned a few frames apart; hovering a
 * card previews that city, clicking selects it, and confirming starts a new game there. Hover
 * previews and the selection share the same image, texts and camera, so leaving a card restores
 * the selected city's preview if there is one. The enter button stays disabled until a card is
 * clicked, which keeps currentSelectMap set when the confirm callback runs. Confirming resets game
 * data, runs the city's scripts, fades to black and loads the character creator.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Text;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class CitySelectSystem : MUIBase
{
    public Image cityView;
    public Transform CityRoot;

    public Image selectMapIcon;

    public Button EnterGame;

    public Text descrption;

    public Text title;

    public Text startCityName;
    public GameObject itemPrefab;
    public Material confirmEffect;
    /// <summary>
    /// Running typing or fade tweens are killed before a new one starts, so fast hovering does not
    /// leave two animations fighting over the same text or image.
    /// </summary>
    Tween nameTween;
    Tween viewTween;
    Tween descTween;

    /// <summary>
    /// The card that currently carries confirmEffect; only one card is highlighted at a time.
    /// </summary>
    Image lastClickMapCard;
    public Text NameText;
    public MapConfig currentSelectMap;

    /// <summary>
    /// Maps each start-city key to the scene object of the same name; the camera moves to these.
    /// </summary>
    public Dictionary<string,Transform> maps;
    public Text awardText;


    public Image propIcon;

    public override void OnAwake()
    {
        base.OnAwake();
        title.DOText( Localization.Get( 200226), 1);

        // Frame delay for the next card. The += runs as each subscription is made, so cards appear
        // after 7, 12, 17 frames and so on.
        int downFirmeCount =2;
        // A zero duration hides the preview at once.
        cityView.DOFade(0, 0);
        descrption.text = "";
        EnterGame.interactable = false;


        startCityName.text = Localization.Get( 90581);
        maps = new Dictionary<string, Transform>();
        foreach (var city in ConfigInfo.allCities)
        {
            var data = city.Value;
            if (data.isStartCity)
            {
             
                if(!maps.ContainsKey(city.Key))
                {
                    // Requires a scene object named exactly after the city key; otherwise
                    // GameObject.Find returns null and .transform throws.
                    maps.Add(city.Key, GameObject.Find(city.Key).transform);
                }

                Observable.TimerFrame(downFirmeCount += 5).Subscribe(x =>
                {
                    var resData = data;
                    var item = ResourceMgr.CreateObj(itemPrefab, CityRoot);
                    // Cities that are not open get every Image halved, alpha included, but stay
                    // clickable; the Opened check in the confirm callback stops them.
                    if (!city.Value.Opened)
                    {
                        Image[] images = item.GetComponentsInChildren<Image>();
                        for (int i = 0; i < images.Length; i++)
                        {
                            images[i].color *= 0.5f;
                        }
                    }
                    // Flips the card half a turn in 0.4 s, then turns it back to 0 in another 0.4
                    // s.
                    item.transform.DORotate(Vector3.up * 180, 0.4f).OnComplete(() =>
                    {
                        item.transform.DORotate(Vector3.up * 0, 0.4f);
                    });
                    item.SetActive(true);
                    Utility.FindChild<Image>(item.transform, "Icon").sprite = ResourceMgr.Load<Sprite>(data.icon);
                    Utility.FindChild<Text>(item.transform, "Name").text = data.ShowName;

                    var listener = item.AddComponent<EventListener>();
                    listener.onEnter = (eve) =>
                    {
                        if (viewTween != null)
                        {
                            viewTween.Kill();
                        }
                        cityView.sprite = ResourceMgr.LoadSprite("Sprites/Chapters/" + data.Id);

                        viewTween = cityView.DOFade(1, 1);
                        item.transform.DOScale(Vector3.one * 1.2f, 0.3f);

                        if (descTween != null)
                        {
                            descTween.Kill();
                        }
                        // Cleared first because DOText animates from the current text, so the
                        // description types out from empty.
                        descrption.text = "";
                        StringBuilder sd = new StringBuilder();
                        sd.AppendLine(string.Format(Localization.Get( 90582), data.ShowName));
                        sd.AppendLine(data.des);
                        descTween = descrption.DOText(sd.ToString(), 1);

                        // Here the lookup key is MapName, while on exit it is the config Id, so
                        // both must be keys of maps.
                        Camera.main.transform.DOMove(maps[resData.MapName].transform.position, 0.5f);
                        nameTween?.Kill();
                        NameText.text = "";
                        nameTween = NameText.DOText(data.ShowName, 1);

                        awardText.text = "";
                        awardText.text = data.otherDes;

                        SetProp(data);
                    };
                    listener.onExit = (eve) =>
                    {
                        item.transform.DOScale(Vector3.one, 0.3f);

                        if (viewTween != null)
                        {
                            viewTween.Kill();
                        }
                        if (descTween != null)
                        {
                            descTween.Kill();
                        }

                        // With nothing selected the preview fades out; otherwise it falls back to
                        // the selected city.
                        if (currentSelectMap == null)
                        {
                            descrption.text = "";
                            viewTween = cityView.DOFade(0, 1);
                        }
                        else
                        {
                            //回退选中的卡片
                            if (viewTween != null)
                            {
                                viewTween.Kill();
                            }

                            cityView.sprite = ResourceMgr.LoadSprite("Sprites/Chapters/" +currentSelectMap.Id);
                            viewTween = cityView.DOFade(1, 1);

                            if (descTween != null)
                            {
                                descTween.Kill();
                            }
                            descrption.text = "";
                            StringBuilder sd = new StringBuilder();
                            sd.AppendLine(string.Format(Localization.Get( 90582), currentSelectMap.ShowName));
                            sd.AppendLine(currentSelectMap.des);
                            descTween = descrption.DOText(sd.ToString(), 1);

                            Camera.main.transform.DOMove(maps[currentSelectMap.Id].position, 0.5f);

                            awardText.text = currentSelectMap.otherDes;

                            SetProp(currentSelectMap);
                        }
                    };
                    listener.onClick = (eve) =>
                    {
                        // Moves the highlight material from the previous card to this one.
                        if (lastClickMapCard != null)
                        {
                            lastClickMapCard.material = null;
                        }
                        lastClickMapCard = item.GetComponent<Image>();
                        lastClickMapCard.material = confirmEffect;
                        startCityName.text = string.Format(Localization.Get( 90583), data.ShowName);
                        EnterGame.interactable = true;
                        selectMapIcon.sprite = ResourceMgr.Load<Sprite>(data.icon);

                        // Stored both here and in gameData.currentSelectCity. The confirm callback
                        // reads the key to fetch the config, and reads this object for the map
                        // name and the Opened flag.
                        currentSelectMap = data;
                        awardText.text = "";
                        awardText.text = city.Value.otherDes;

                        FacadeMgr.gameData.currentSelectCity = city.Key;

                        SetProp(data);
                    };
                }).AddTo(this);
            }
        }

        EnterGame.onClick.AddListener(delegate
        {
            // The dialog text is formatted when the button is clicked, using the city selected at
            // that moment.
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, delegate
            {
                if(!currentSelectMap.Opened)
                {
                    FacadeMgr.uiMgr.ShowPopMessage(Localization.Get( 90584));
                    return;
                }

                FacadeMgr.gameData.ResetAllGameGlobalData();

                var config = ConfigInfo.GetMapConfig(FacadeMgr.gameData.currentSelectCity);
                if (!string.IsNullOrEmpty(config.ActiveScripts))
                {
                    LuaSumlator.DoFunc(config.ActiveScripts);
                }
                // Closes any prop tip still open before leaving the screen.
                FacadeMgr.BoardMessage(Commands.TipObjExit, this);

                FacadeMgr.gameData.currentMapRootName.Value = currentSelectMap.MapName; 
                FacadeMgr.gameData.orignalMapName = currentSelectMap.MapName;

                // Scene loading waits until the BlackBlock colour tween finishes.
                var blackBook = ResourceMgr.CreateUIPrefab("BlackBlock", FacadeMgr.uiMgr.Canvas.transform).GetComponent<TweenColor>();
                blackBook.SetOnFinished(delegate
                {
                    FacadeMgr.sceneMgr.LoadSceneAsync("CharacterCreator", LoadSceneMode.Single);
                    FacadeMgr.uiMgr.ShowPopMessage(Localization.Get( 90585));
                });

            }, null, "",string.Format(Localization.Get(90642), currentSelectMap.ShowName), Localization.Get(401252), Localization.Get( 200297));
        });

    }

    /// <summary>
    /// Called on hover, exit and click. Hides the icon when the map's SystemProp has no prop;
    /// otherwise it points the icon's enter and exit handlers at this prop. The handlers are
    /// assigned rather than added, so only the latest map's prop is shown.
    /// </summary>
    public void SetProp(MapConfig mapConfig)
    {

        var prop = ConfigInfo.GetProp(mapConfig.SystemProp);
        if(prop == null)
        {
            propIcon.gameObject.SetActive(false);
            return;
        }
        propIcon.gameObject.SetActive(true);
        var eventListener = EventListener.Get(propIcon.gameObject);
        eventListener.onEnter = (evet) =>
        {
            // The tips prefab is created on first use and reused afterwards.
            if (PropTips.Instance == null)
            {
                ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
            }
            FacadeMgr.BoardMessage(Commands.TipObjEnter, this, prop, evet.position);
            Utility.CreateSelectArrowing(propIcon.transform, "SelectArrow");
        };
        eventListener.onExit = (evet) =>
        {
            FacadeMgr.BoardMessage(Commands.TipObjExit, this);
            Utility.HideSelectArrowing();
        };
        // Without an icon, the previous sprite stays.
        if (prop.Icon != null)
        {
            propIcon.sprite = prop.Icon;
        }
    }

    /// <summary>
    /// Loads the Login scene in place of this one.
    /// </summary>
    public void BackToLogin()
    {
        FacadeMgr.sceneMgr.LoadSceneAsync("Login", LoadSceneMode.Single);
    }
}
