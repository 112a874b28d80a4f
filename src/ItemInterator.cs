/*
 * Generic base for item UI entries holding a ReactiveProperty<T>. SetView finds the icon and count
 * widgets, stores the value, creates one mark view for each marker interface the concrete class
 * implements, and refreshes those views before calling OnValueChanged. Pointer enter and exit
 * broadcast tip messages and toggle a selection arrow, and a click runs onClick and reports double
 * clicks. ShowMarks and HideMarks forward to every mark view created so far.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public abstract class ItemInterator<T> : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDeselectHandler, IPointerClickHandler
{
    /// <summary>
    /// Null until SetView first runs; subclasses read data.Value inside their click handlers.
    /// </summary>
    public ReactiveProperty<T> data;
    protected bool isAwake;

    protected IShowGodView showGodView;
    protected IShowLevelView showLevelView;
    protected IShowEnchantView showEnchatView;
    protected IShowQualityView showQualityView;
    protected IShowFaceView showFaceView;
    protected IShowSoulAmountView showSoulAmountView;
    /// <summary>
    /// Holds only the views this class's interfaces call for, in the order god, level, enchant,
    /// quality, face, soul amount.
    /// </summary>
    protected List<ISmartTip> SmartTips;
    protected Text num;
    protected Image icon;

    public Action onClick;
    /// <summary>
    /// 数据刷新的时候调用
    /// </summary>
    /// <param name="value"></param>
    public abstract void OnValueChanged(T value);
    public virtual void SetView(T value)
    {
        if (icon == null)
        {
            // Lookup order: child Icon, then child icon, then an Image on this object itself.
            icon = Utility.FindChild<Image>(transform, "Icon");
            if(icon == null)
            {
                icon = Utility.FindChild<Image>(transform, "icon");
            }
            if(icon == null)
            {
                icon = GetComponent<Image>();
            }
        }
        if (num == null)
        {
            num = Utility.FindChild<Text>(transform, "num");
        }
        if (data == null)
        {
            data = new ReactiveProperty<T>();
        }
        data.Value = value;

        if (SmartTips == null)
        {
            SmartTips = new List<ISmartTip>();
        }


        // The is checks test the runtime type, and the null checks create each view once per
        // object; for example GodItemInterator gets god, level, enchant, quality and face views,
        // but no soul amount view.
        if (this is IShowGodTip && showGodView == null)
        {
            showGodView = new IShowGodView();
            SmartTips.Add(showGodView);
        }
        if(this is IShowLevelTip && showLevelView == null)
        {
            showLevelView = new IShowLevelView();
            SmartTips.Add(showLevelView);
        }
        if (this is IShowEnchantTip && showEnchatView == null)
        {
            showEnchatView = new IShowEnchantView();
            SmartTips.Add(showEnchatView);
        }
        if (this is IShowQualityTip && showQualityView == null)
        {
            showQualityView = new IShowQualityView();
            SmartTips.Add(showQualityView);
        }
        if (this is IShowFaceTip && showFaceView == null)
        {
            showFaceView = new IShowFaceView();
            SmartTips.Add(showFaceView);
        }
        if(this is IShowSoulAmount && showSoulAmountView == null)
        {
            showSoulAmountView = new IShowSoulAmountView();
            SmartTips.Add(showSoulAmountView);
        }

        foreach (var item in SmartTips)
        {
            // Every view is refreshed, with null when the value is not EquipData, so marks left
            // from an earlier item are reset.
            if (data.Value is EquipData)
            {
                item.SetSmartTipView(data.Value as EquipData, transform);
            }
            else
            {
                item.SetSmartTipView(null, transform);
            }
        }
        // Runs after the marks are updated, so subclasses see views that already reflect the new
        // value.
        OnValueChanged(value);
    }

    public virtual void OnDeselect(BaseEventData eventData)
    {
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // onClick runs on every click, including each click of a double click, before
        // PointerDoubleClick.
        onClick?.Invoke();
        if (eventData.clickCount > 1)
        {
            PointerDoubleClick(eventData);
        }
    }

    public virtual void PointerDoubleClick(PointerEventData eventData)
    {
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            // Creates the shared tips prefab under the UI canvas the first time any tip is needed,
            // before TipObjEnter is broadcast.
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        // An entry that SetView has never filled skips the arrow and the broadcast.
        if (data == null) { return; }
        Utility.CreateSelectArrowing(transform);
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this,data.Value, transform.position);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit,this);
    }

    public virtual void ShowInterator()
    {
        gameObject.SetActive(true);
    }

    public virtual void HideInterator()
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Drops the click delegate, releasing what its closures captured from this field.
        onClick = null;
    }

    void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
        isAwake = true;
    }

    public virtual void HideMarks()
    {
        if (SmartTips != null)
        {
            foreach (var item in SmartTips)
            {
                item.HideMarks();
            }
        }
    }

    public virtual void ShowMarks()
    {
        if (SmartTips != null)
        {
            foreach (var item in SmartTips)
            {
                item.ShowMarks();
            }
        }
    }
}
