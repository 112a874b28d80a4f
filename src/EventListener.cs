/*
 * Relays pointer events of its object to delegates. onEnter/onExit/onClick follow the pointer;
 * a second click in a row (clickCount 2) goes to onDoubleClick when one is set. Resting on the
 * object for half a second (unscaled) raises OnLongEnterOn once, and leaving after that raises
 * OnLongExitOn (so does disabling it). OnPress is invoked every frame while the object is held down.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class EventListener : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler,
    IPointerDownHandler, IPointerUpHandler
{
    const float LongEnterTime = 0.5f;

    public Action<PointerEventData> onEnter;
    public Action<PointerEventData> onExit;
    public Action<PointerEventData> onClick;
    public Action<PointerEventData> onDoubleClick;
    public Action<PointerEventData> OnLongEnterOn;
    public Action OnLongExitOn;
    public UnityEvent OnPress = new UnityEvent();

    PointerEventData hover;
    float hoverTime;
    bool longEntered;
    bool pressed;

    public static EventListener Get(GameObject go)
    {
        var listener = go.GetComponent<EventListener>();
        return listener != null ? listener : go.AddComponent<EventListener>();
    }

    // Shows the localized text as a content tip while the pointer rests on the object.
    public static void SetTipToThisObj(GameObject go, int localizationId)
    {
        var listener = Get(go);
        listener.onEnter = eve => FacadeMgr.uiMgr.ShowContentTip(Localization.Get(localizationId), eve.position);
        listener.onExit = eve => FacadeMgr.uiMgr.CloseContentTip();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hover = eventData;
        hoverTime = 0;
        longEntered = false;
        onEnter?.Invoke(eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hover = null;
        onExit?.Invoke(eventData);
        if (longEntered)
        {
            longEntered = false;
            OnLongExitOn?.Invoke();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.clickCount == 2 && onDoubleClick != null)
        {
            onDoubleClick(eventData);
            return;
        }
        onClick?.Invoke(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
    }

    void Update()
    {
        if (pressed)
        {
            OnPress.Invoke();
        }
        if (hover != null && !longEntered)
        {
            hoverTime += Time.unscaledDeltaTime;
            if (hoverTime >= LongEnterTime)
            {
                longEntered = true;
                OnLongEnterOn?.Invoke(hover);
            }
        }
    }

    void OnDisable()
    {
        pressed = false;
        hover = null;
        if (longEntered)
        {
            longEntered = false;
            OnLongExitOn?.Invoke();
        }
    }
}
