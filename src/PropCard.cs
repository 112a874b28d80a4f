/*
 * Drives one prop card in a pick-a-card screen, face down or face up. SetView fills the card from
 * a list entry, StartRotation or DirShow animates it into place and enables clicks, and a click
 * either broadcasts OnPropCardClicked or raises OnPointerClickEvent. Every live card subscribes to
 * that broadcast in Awake, so the chosen card runs Clicked while the others slide down and fade
 * out. Clicked plays a DOTween sequence whose last callback grants or removes the prop in
 * FacadeMgr.gameData, then announces OnPropCardPicked and the FinishPickCard event. The
 * CanvasGroup's blocksRaycasts flag gates input: it is off during animations and turned on only
 * when an entrance ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using System.Linq;
using TMPro;
using UniRx;

public class PropCard : MonoBehaviour,
        IPointerClickHandler,
        IPointerEnterHandler,
        IPointerExitHandler
{
    /// <summary>
    /// Index within the dealt list, set by SetView; the click broadcast compares it, so it must
    /// differ between cards shown together.
    /// </summary>
    public int id;
    public event Action OnPointerClickEvent;
    public bool isRotation;
    PickPropConfig _pickPropConfig = null;
    public GameObject View;
    public Sprite ForntSprite;
    public Sprite BgSprite;
    public Image bg;
    public Image coreView;
    public Text cardName;

    Transform center;
    CanvasGroup cg;

    PropConfig _propConfig;

    public Image qualityType;
    public Text amount;
    /// <summary>
    /// Id of the held equip this card shows in RemoveProps mode; Clicked passes it to RemoveEquip.
    /// </summary>
    public long realId;
    PickPropUseConfig pickMode;
    public bool isClicked = false;

    void Awake()
    {
        // The card starts out ignoring clicks, and its alpha fades toward 1 over 0.5 s from
        // whatever value the CanvasGroup holds.
        if (!cg)
        {
            cg = gameObject.GetComponent<CanvasGroup>();
            cg.blocksRaycasts = false;

            cg.DOFade(1, 0.5f);
        }

        SoundManager.Create2DAudio("PropCardAppear");

        // Subscribes to the shared click broadcast; OnDestroy removes the subscription, so a
        // destroyed card no longer answers.
        FacadeMgr.AddMessage(Commands.OnPropCardClicked, this, OnPropCardClick);

    }

    void OnPropCardClick(params object[] parms)
    {
        // Every card stops taking clicks once any card is chosen, and only an entrance animation
        // turns clicks back on.
        cg.blocksRaycasts = false;

        // parms[0] is the clicked card; a matching id picks this card, otherwise it drops 100
        // units and fades out over 0.5 s.
        if ((parms[0] as PropCard).id == id)
        {
            Clicked();
        }
        else
        {
            UnClicked();
        }
    }

    void UnClicked()
    {
        transform.DOMoveY(transform.position.y - 100f, .5f);
        cg.DOFade(0, .5f);
    }

    public void Clicked()
    {
        // Repeated calls return here, so each card grants or removes its prop at most once.
        if (isClicked)
            return;

        if (!isClicked)
        {
            isClicked = true;
        }

        // Face-down cards first turn edge-on to 90 degrees in 0.2 s, swap to the front while
        // edge-on, then turn back before the mode-specific ending runs.
        if (isRotation)
        {
            if (pickMode == PickPropUseConfig.RemoveProps)
            {



                // RemoveProps ending: fly to center, shrink to zero, spin 720 degrees on each
                // axis, then wait 1 s; with the flip that is 0.2 × 5 + 1 = 2 s before the equip is
                // removed and the pick is announced.
                Sequence _se = DOTween.Sequence();

                _se.Append(transform.DORotate(new Vector3(0, 90, 0), .2f));
                _se.AppendCallback(() =>
                {
                    ChangeToCardFornt();
                });
                _se.Append(transform.DORotate(new Vector3(0, 0, 0), .2f));

                _se.Append(transform.DOMove(center.position, .2f));
                _se.Append(transform.DOScale(0f,.2f));

                _se.Append(transform.DOBlendableRotateBy(Vector3.one * 720, .2f));

                _se.AppendInterval(1f);
                _se.AppendCallback(() =>
                {
                    FacadeMgr.gameData.RemoveEquip(realId);
                    FacadeMgr.BoardMessage(Commands.OnPropCardPicked, this, _pickPropConfig);
                    FacadeMgr.eventMgr.SendEvent("FinishPickCard");
                });
                _se.PlayForward();
            }
            else if (pickMode == PickPropUseConfig.GiveAllProps)
            {
                // GiveAllProps doubles in size in place and fades out, then adds
                // _pickPropConfig.num of the prop by its config id.
                Sequence _se = DOTween.Sequence();

                _se.Append(transform.DORotate(new Vector3(0, 90, 0), .2f));
                _se.AppendCallback(() =>
                {
                    ChangeToCardFornt();
                });
                _se.Append(transform.DORotate(new Vector3(0, 0, 0), .2f));

                _se.Append(transform.DOScale(2f, .2f));
                _se.Append(cg.DOFade(0, .2f));


                _se.AppendCallback(() =>
                {
                    FacadeMgr.gameData.AddEquipByConfig(_pickPropConfig.Id, _pickPropConfig.num);


                    FacadeMgr.BoardMessage(Commands.OnPropCardPicked, this, _pickPropConfig);
                    FacadeMgr.eventMgr.SendEvent("FinishPickCard");
                });
                _se.PlayForward();
            }
            else
            {
                // Ending for ShowbyConfigs, UseDropGroup and any other mode: move to center, scale
                // to 2, fade out, then grant the prop.
                Sequence _se = DOTween.Sequence();

                _se.Append(transform.DORotate(new Vector3(0, 90, 0), .2f));
                _se.AppendCallback(() =>
                {
                    ChangeToCardFornt();
                });
                _se.Append(transform.DORotate(new Vector3(0, 0, 0), .2f));

                _se.Append(transform.DOMove(center.position, .2f));
                _se.Append(transform.DOScale(2f, .2f));
                _se.Append(cg.DOFade(0, .2f));


                _se.AppendCallback(() =>
                {
                    FacadeMgr.gameData.AddEquipByConfig(_pickPropConfig.Id, _pickPropConfig.num);


                    FacadeMgr.BoardMessage(Commands.OnPropCardPicked, this, _pickPropConfig);
                    FacadeMgr.eventMgr.SendEvent("FinishPickCard");
                });
                _se.PlayForward();
            }
        }
        else
        {
            // Face-up cards skip the flip but keep the same endings, except that GiveAllProps
            // scales only to 1.2.
            if (pickMode == PickPropUseConfig.RemoveProps)
            {
                Sequence _se = DOTween.Sequence();

                _se.Append(transform.DOMove(center.position, .2f));

                _se.Append(transform.DOScale(0f, .2f));



                _se.Append(transform.DOBlendableRotateBy(Vector3.one * 720, .2f));

                _se.AppendInterval(1f);
                _se.AppendCallback(() =>
                {
                    FacadeMgr.gameData.RemoveEquip(realId);
                    FacadeMgr.BoardMessage(Commands.OnPropCardPicked, this, _pickPropConfig);
                    FacadeMgr.eventMgr.SendEvent("FinishPickCard");
                });
                _se.PlayForward();
            }
            else if (pickMode == PickPropUseConfig.GiveAllProps)
            {
                Sequence _se = DOTween.Sequence();

                _se.Append(transform.DOScale(1.2f, .2f));

                _se.Append(cg.DOFade(0, .2f));
                _se.AppendCallback(() =>
                {
                    FacadeMgr.gameData.AddEquipByConfig(_pickPropConfig.Id, _pickPropConfig.num);


                    FacadeMgr.BoardMessage(Commands.OnPropCardPicked, this, _pickPropConfig);
                    FacadeMgr.eventMgr.SendEvent("FinishPickCard");
                });
                _se.PlayForward();
            }
            else
            {
                Sequence _se = DOTween.Sequence();

                _se.Append(transform.DOMove(center.position, .2f));

                _se.Append(transform.DOScale(2f, .2f));
                _se.Append(cg.DOFade(0, .2f));


                _se.AppendCallback(() =>
                {
                    FacadeMgr.gameData.AddEquipByConfig(_pickPropConfig.Id, _pickPropConfig.num);


                    FacadeMgr.BoardMessage(Commands.OnPropCardPicked, this, _pickPropConfig);
                    FacadeMgr.eventMgr.SendEvent("FinishPickCard");
                });
                _se.PlayForward();
            }
        }
        // These run as soon as the sequence starts, not when it ends, so the tip closes and the
        // sound plays at the moment of the click.
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);

        SoundManager.Create2DAudio("PickCard");

    }

    public void StartRotation()
    {
        Sequence _se = DOTween.Sequence();

        // Shuffle entrance: after 2 s the card turns to its back over 1 s, gathers at center for 1
        // s, then changes draw order rollcount times before flying out.
        _se.AppendInterval(2f);

        _se.Append(transform.DORotate(new Vector3(0, 90, 0), .5f));
        _se.AppendCallback(() =>
        {
            ChangeToCardBack();
        });
        _se.Append(transform.DORotate(new Vector3(0, 0, 0), .5f));

        _se.AppendInterval(.2f);

        _se.Append(transform.DOMove(center.position, 1f));

        // The shuffle count and each new sibling index come from Utility.RollIndex; the index is
        // drawn when its callback fires, so it uses the parent's child count at that moment.
        var rollcount = Utility.RollIndex(1, 3);
        for (int i = 0; i < rollcount; i++)
        {
            _se.AppendInterval(.1f);
            _se.AppendCallback(() =>
            {
                transform.SetSiblingIndex(Utility.RollIndex(3, transform.parent.childCount));

            });
        }

        _se.AppendInterval(.2f);

        // PickAWayPoint is called while the sequence is built, not when the move begins, so the
        // target is fixed before the first 2 s wait even starts.
        _se.Append(transform.DOMove(PickPropCardSystem.PickAWayPoint(), .5f));
        _se.AppendInterval(.2f);

        // Clicks are turned on only after the card has landed.
        _se.AppendCallback(() =>
        {
            cg.blocksRaycasts = true;
        });
        _se.PlayForward();
    }

    public void DirShow()
    {
        // Shown-face entrance: the card starts on its back, waits 1 s, flips to the front over 1 s
        // and takes clicks 0.2 s later, 2.2 s in all.
        ChangeToCardBack();
        Sequence _se = DOTween.Sequence();

        _se.AppendInterval(1f);

        _se.Append(transform.DORotate(new Vector3(0, 90, 0), .5f));
        _se.AppendCallback(() =>
        {
            ChangeToCardFornt();
        });
        _se.Append(transform.DORotate(new Vector3(0, 0, 0), .5f));
        _se.AppendInterval(.2f);

        _se.AppendCallback(() =>
        {
            cg.blocksRaycasts = true;
        });
        _se.PlayForward();
    }

    /// <summary>
    /// param.data must be a List&lt;PickPropConfig&gt;, or a List&lt;long&gt; of held equip ids for
    /// RemoveProps, with an entry at index; any other mode leaves the card unfilled. HideBack marks
    /// the card as face down, which picks the Clicked animation.
    /// </summary>
    public void SetView<T>(PickPropCardSystem.IParam<T> param, Transform center, int index, PickPropUseConfig pickMode)
    {
        id = index;
        this.pickMode = pickMode;
        switch (pickMode)
        {
            case PickPropUseConfig.ShowbyConfigs:
                var result = param.data as List<PickPropConfig>;
                InitView(result[index], center, param.propType == PickPropType.HideBack);
                break;
            case PickPropUseConfig.UseDropGroup:
                var result1 = param.data as List<PickPropConfig>;
                InitView(result1[index], center, param.propType == PickPropType.HideBack);
                break;
            case PickPropUseConfig.RemoveProps:
                var result2 = param.data as List<long>;
                InitView(result2[index], center, param.propType == PickPropType.HideBack);
                break;
            case PickPropUseConfig.GiveAllProps:
                var result3 = param.data as List<PickPropConfig>;
                InitView(result3[index], center, param.propType == PickPropType.HideBack);
                break;
            default:
                break;

        }

    }
    void InitView(PickPropConfig pickConfig, Transform center, bool rotation)
    {
        // Card props get a 144×225 frame, a sprite loaded from iconPath, and prefab children
        // showing the image and the four edge powers; other props use an 80×80 frame and their
        // config icon.
        _propConfig = ConfigInfo.GetProp(pickConfig.Id);
        if (_propConfig.propfuc == GameTypes.PropFuc.卡片)
        {
            (coreView.transform.parent as RectTransform).sizeDelta = new Vector2(144, 225);
            bool isltexture = false;
            coreView.sprite = ResourceMgr.LoadSpriteFromOutPath(1, _propConfig.iconPath, out isltexture);
            var prebase = ResourceMgr.CreateUIPrefab("ShowCardView",coreView.transform,false);
            prebase.transform.FindChild< Image>("Image").sprite = coreView.sprite;
            var card = ResourceMgr.CreateUIPrefab("GuessPropSystem/CardNums", coreView.transform, false).transform;
            card.FindChild<TextMeshProUGUI>("up").text = Utility.FormatPower((CardPower)_propConfig.cardPower.up);
            card.FindChild<TextMeshProUGUI>("right").text = Utility.FormatPower((CardPower)_propConfig.cardPower.right) + "";
            card.FindChild<TextMeshProUGUI>("down").text = Utility.FormatPower((CardPower)_propConfig.cardPower.down) + "";
            card.FindChild<TextMeshProUGUI>("left").text = Utility.FormatPower((CardPower)_propConfig.cardPower.left) + "";
        }
        else
        {
            (coreView.transform.parent as RectTransform).sizeDelta = new Vector2(80, 80);
            coreView.sprite = _propConfig.Icon;
        }
        cardName.text = _propConfig.ShowName;
        _pickPropConfig = pickConfig;

        this.center = center;
        View.SetActive(true);
        cg.blocksRaycasts = false;
        isRotation = rotation;

        qualityType.color = ColorMgr.GetPropQuality(_propConfig.quality);

        amount.text = pickConfig.num.ToString();
        // The amount is shown only for props that can combine.
        amount.gameObject.SetActive(_propConfig.canCombine);
    }

    void InitView(long pickId, Transform center, bool rotation)
    {
        // The held equip's config is wrapped in a PickPropConfig with num 1, which the tip and the
        // OnPropCardPicked message send; pickId is kept in realId for RemoveEquip.
        _propConfig = FacadeMgr.gameData.GetEquip(pickId).GetProp();
        _pickPropConfig = new PickPropConfig()
        {
            Id = _propConfig.Id,
            num = 1,
        };
        if (_propConfig.propfuc == GameTypes.PropFuc.卡片)
        {
            bool isltexture = false;
            (coreView.transform.parent as RectTransform).sizeDelta = new Vector2(144, 225);
            coreView.sprite = ResourceMgr.LoadSpriteFromOutPath(1, _propConfig.iconPath, out isltexture);
            var prebase = ResourceMgr.CreateUIPrefab("ShowCardView",coreView.transform,false);
            prebase.transform.FindChild< Image>("Image").sprite = coreView.sprite;
            var card = ResourceMgr.CreateUIPrefab("GuessPropSystem/CardNums", coreView.transform, false).transform;
            card.FindChild<TextMeshProUGUI>("up").text = Utility.FormatPower((CardPower)_propConfig.cardPower.up);
            card.FindChild<TextMeshProUGUI>("right").text = Utility.FormatPower((CardPower)_propConfig.cardPower.right) + "";
            card.FindChild<TextMeshProUGUI>("down").text = Utility.FormatPower((CardPower)_propConfig.cardPower.down) + "";
            card.FindChild<TextMeshProUGUI>("left").text = Utility.FormatPower((CardPower)_propConfig.cardPower.left) + "";
        }
        else
        {
            (coreView.transform.parent as RectTransform).sizeDelta = new Vector2(80, 80);
            coreView.sprite = _propConfig.Icon;
        }
        cardName.text = _propConfig.ShowName;

        this.center = center;
        View.SetActive(true);
        cg.blocksRaycasts = false;
        isRotation = rotation;

        qualityType.color = ColorMgr.GetPropQuality(_propConfig.quality);

        amount.text = _pickPropConfig.num.ToString();
        this.pickMode = pickMode;
        realId = pickId;
        amount.gameObject.SetActive(_propConfig.canCombine);
    }

    bool isBack;
    void ChangeToCardBack()
    {
        // isBack stays true while the back sprite shows and the prop view is hidden, and
        // OnPointerEnter shows no tip during that time.
        isBack = true;
        bg.sprite = BgSprite;
        View.SetActive(false);
    }

    void ChangeToCardFornt()
    {
        isBack = false;
        bg.sprite = ForntSprite;
        View.SetActive(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // GiveAllProps cards raise their own event and skip the broadcast, so the other cards
        // neither fade nor lock and Clicked is not called here.
        if (pickMode == PickPropUseConfig.GiveAllProps)
        {
            OnPointerClickEvent?.Invoke();
            return;
        }
        FacadeMgr.BoardMessage(Commands.OnPropCardClicked, this, this);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnPropCardClicked, this);
        // Closes any tip still showing for this card.
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (isBack)
            return;
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas, false);
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, _pickPropConfig, (Vector2)transform.position);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
