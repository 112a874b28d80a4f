/*
 * Generic drop-target base implementing IDropHandler; subclasses such as RuneSlot and SkillSlot
 * override OnDropLogical with their own drop handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SlotBase<T> : MonoBehaviour,IDropHandler
{


    public  void OnDrop(PointerEventData eventData)
    {

    }

    /// <summary>
    /// 放下时逻辑触发
    /// </summary>
    /// <param name="eventData"></param>
    protected virtual void OnDropLogical(PointerEventData eventData,ItemBase<T> com)
    {
        
    }



}
