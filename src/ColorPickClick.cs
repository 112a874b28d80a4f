/*
 * Turns a press or a drag on this rect into a local-space ClickPoint, then invokes Click, so
 * listeners can read the point when they run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ColorPickClick : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    public Vector3 ClickPoint { get; set; }

    public Button.ButtonClickedEvent Click;

    public void OnDrag(PointerEventData eventData)
    {
        var rectTrans = transform as RectTransform;
        ClickPoint = rectTrans.InverseTransformPoint(eventData.position);
        Click.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        var rectTrans = transform as RectTransform;
        ClickPoint = rectTrans.InverseTransformPoint(eventData.position);
        Click.Invoke();
    }
}
