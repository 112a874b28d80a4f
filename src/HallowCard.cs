/*
 * A card for one hallow in the hallow window. SetView fills in icon, name and cost and wires a
 * mark button that asks for confirmation, then releases the hallow. Clicking the card equips or
 * unequips it on the current node if the hallow starts in the current map or is released;
 * otherwise a message is shown. Refresh hides cards that are neither found nor equipped, and sets
 * the mark, material, greyscale and background colour from the released, in-map and equipped
 * states.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using Boo.Proto;
using System;

public class HallowCard : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image image;
    public Text text;
    public Text value;

    public GameObject mark;

    HallowConfig _hallowConfig;

    EventListener el;

    public Button btn;

    public Image bg;

    bool isEquiped;
    public GameObject equiped;

    Coffee.UIEffects.UIEffect _effect;
    public Color[] statesColor;
    private bool isInMap;

    void Awake()
    {
        image = Utility.FindChild<Image>(transform, "Img");
        text = Utility.FindChild<Text>(transform, "Text");
        value = Utility.FindChild<Text>(transform, "Value");

        EventListener.Get(gameObject);

        btn.onClick.AddListener(() =>
        {
            if (_hallowConfig.StartMapName.Equals(FacadeMgr.gameData.currentMapRootName.Value) || FacadeMgr.gameData.IsReleaseHallow(_hallowConfig.Id))
            {
                // An equipped card sends an empty id, which takes it off; otherwise the card's id
                // is equipped for the current pick type.
                FacadeMgr.gameData.ChangeCurrentNodeHallow(isEquiped ? "" : _hallowConfig.Id, FacadeMgr.gameData.currentPickHallowType);
            }
            else
            {
                FacadeMgr.uiMgr. ShowPopMessage(string.Format(Localization.Get(90586), _hallowConfig.ShowName));
            }
        });
    }

    public void SetView(HallowConfig _hallowConfig)
    {
        this._hallowConfig = _hallowConfig;

        image.sprite = ResourceMgr.LoadSprite(_hallowConfig.IconPath);
        text.text = _hallowConfig.ShowName;
        value.text = (_hallowConfig.Cost.ToString());
        // The mark is created once with its tip set, and stays hidden until Refresh shows it.
        if (!mark)
        {
            mark = ResourceMgr.CreateUIPrefab("HallowSystem/Marked", transform);

            EventListener.SetTipToThisObj(mark, 458);

            mark.SetActive(false);
        }
        // AddTo(this) disposes this subscription when the component is destroyed.
        mark.GetComponent<Button>().OnClickAsObservable().Subscribe(value =>
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {
                FacadeMgr.gameData.ReleaseHallowProp(_hallowConfig.Id);
            }, null, Localization.Get(90587), string.Format(Localization.Get(90588), this._hallowConfig.ShowName, this._hallowConfig.Cost), Localization.Get(90552),
            Localization.Get(200297));
        }).AddTo(this);
    }

    public void Refresh(bool isRelease)
    {
        string key = _hallowConfig.Id;

        bool isFinded = FacadeMgr.gameData.IsHallowFinded(key);

        isEquiped = FacadeMgr.gameData.IsEquipedInCurrentNode(key);

        if ((equiped == null))
        {
            equiped = ResourceMgr.CreateUIPrefab("HallowSystem/Equied", transform);
            EventListener.SetTipToThisObj(equiped, 457);
        }

        equiped.SetActive(isEquiped);

        gameObject.SetActive((isFinded || isEquiped));

        // mark is only created in SetView, so SetView must come before Refresh; the mark shows
        // only while the hallow is not released.
        mark.SetActive(!isRelease);

        isInMap = FacadeMgr.gameData.IsEquipedInCurrentMap(key);

        // A released hallow gets the outglow material and loses its greyscale effect; an
        // unreleased one stays greyscale unless it starts in the current map.
        if (isRelease)
        {
            var mat = ResourceMgr.Load<Material>("Materials/UGUI_Outglow2D");
            image.material = mat;
            if (_effect != null)
            {
                Destroy(_effect);
            }
        }
        else
        {
            image.material = null;
            if (_effect == null)
            {
                _effect = gameObject.AddComponent<Coffee.UIEffects.UIEffect>();
                _effect.effectMode = Coffee.UIEffects.EffectMode.Grayscale;
            }

            if (_hallowConfig.StartMapName.Equals(FacadeMgr.gameData.currentMapRootName.Value))
            {
                _effect.effectMode = Coffee.UIEffects.EffectMode.None;
            }
        }

        // Later checks override earlier ones: equipped beats in-map, which beats the released
        // state. A released, equipped card uses statesColor[2], so the array needs at least four
        // entries.
        if (isRelease)
        {
            bg.color = statesColor[1];
        }
        else
        {
            bg.color = statesColor[0];
        }

        if (isInMap )
        {
            bg.color = statesColor[3];
        }

        if (isEquiped)
        {
            bg.color = statesColor[2];
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The tip shows the prop config found by propId, not the hallow config itself.
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, ConfigInfo.GetProp(_hallowConfig.propId), (Vector2)transform.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
