/*
 * Abstract base for a draggable UI item bound to a reactive data value. On drag start it remembers
 * its parent, broadcasts that the tooltip should close and that a drag began, then moves onto the
 * top canvas and follows the mouse. On drag end it broadcasts the release and returns to the old
 * parent unless dropped on a SlotBase<T>.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UniRx;
using DG.Tweening;

public abstract class ItemBase<T> : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler,IDeselectHandler,IPointerClickHandler// 鼠标拖拽事件 开始拖拽、拖拽过程中、拖拽结束
{
    public ReactiveProperty<T> data;
    public Image Quality;

    public Text num;
    public Image icon;
    private Transform lastParent;

    public abstract void SetView(ReactiveProperty<T> slot);
    public abstract void OnPointerEnter(PointerEventData eventData);

    public abstract void OnPointerExit(PointerEventData eventData);

    public virtual void OnDrag(PointerEventData eventData)
    {
        //每帧设置当前UI位置是当前鼠标的位置，实现对UI的拖拽效果
        this.transform.position = Input.mousePosition;

    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        // Runs before reparenting, so lastParent captures the original parent rather than the
        // canvas.
        OnBeginDragLogical(eventData);
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        FacadeMgr.BoardMessage(Commands.DragObj, this, data.Value);
        // 拖拽开始时，设置当前UI是鼠标的位置
        this.transform.position = Input.mousePosition;
        // 从当前父节点下掉出来，不再显示
        this.transform.SetParent(FacadeMgr.uiMgr.Canvas, true);
        // Without this, the dragged icon itself would be the raycast hit in OnEndDrag instead of
        // the slot beneath it.
        icon.raycastTarget = false;
    }
    public virtual void OnBeginDragLogical(PointerEventData eventData)
    {
        lastParent = this.transform.parent;
    }
    public virtual void OnEndDrag(PointerEventData eventData)
    {
        var obj = eventData.pointerCurrentRaycast.gameObject;
        icon.raycastTarget = true;
        FacadeMgr.BoardMessage(Commands.ReleaseObj, this);
        // A drop on a SlotBase<T> is not moved back here, so the item stays under the canvas at
        // the drop position.
        OnEndLogical(obj, eventData);
    }

    public virtual void OnEndLogical(GameObject hitobj, PointerEventData eventData)
    {
        // 拖拽结束，如果找不到可用对象返回
        if (hitobj == null)
        {
            ResetToObject();
            return;
        }
        var path = hitobj.GetComponent<SlotBase<T>>();
        // 拖拽结束，如果不是卡槽就返回
        if (path == null)
        {
            ResetToObject();
        }
    }

    public void ResetToObject()
    {
        //卡牌设置拖拽后的父节点
        transform.SetParent(lastParent);
        // Snaps the item onto its parent's origin.
        transform.localPosition = Vector3.zero;
    }

    public void ResetToObject(Transform parent)
    {
        //卡牌设置拖拽后的父节点
        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Maps a level to a tint by thresholds: 0 is white, 1 to 3 green, then separate bands up to 6,
    /// 9, 15 and 25, and a last colour above that. For example, 5 fails the 3 test and takes the 6
    /// branch. Negative values take the green branch.
    /// </summary>
    public Color ChangeSlotColor(int att)
    {
        if (att == 0)
        {
            return Color.white;
        }
        if (att <= 3)
        {
            return Color.green;
        }
        if (att <= 6)
        {


            return new Color(0x53 / 255f, 0xff / 255f, 0);
        }

        if (att <= 9)
        {

            return new Color(255f / 255f, 0.9f, 0);
        }


        if (att <= 15)
        {
            return new Color(255f / 255f, 102f / 255f, 0);
        }


        if (att <= 25)
        {
            return new Color(255f / 255f, 51f / 255f, 0);
        }
        else
        {
            return new Color(255f / 255f, 0.05f, 0);
        }



    }



    public void Shine()
    {
        // Only adds an effect when none exists, so repeated calls don't stack effects or tweens.
        if (this.gameObject.GetComponent<Coffee.UIEffects.UIEffect>() == null)
        {
            var eff = this.gameObject.AddComponent<Coffee.UIEffects.UIEffect>();
            eff.colorMode = Coffee.UIEffects.ColorMode.Add;
            // Tweens the colour factor to 0 over 1 second, looping back and forth forever. SetLink
            // kills the tween with the GameObject.
            DOTween.To(() => eff.colorFactor, (x) => eff.colorFactor = x, 0, 1).SetLoops(-1, LoopType.Yoyo).SetLink(this.gameObject);
            Debug.Log(eff);
        }

    }

    public void OnDeselect(BaseEventData eventData)
    {
        ItemClickMgr.Instance.CloseContent();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.dragging)
            return;
    }
}
