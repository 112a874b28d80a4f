/*
 * Lets the player drag a UI window, bringing it to the front on press and keeping it inside the
 * screen bounds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragWindow : MonoBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private RectTransform dragTarget;
    [SerializeField] private Canvas canvas;

    private void Awake()
    {
        if (dragTarget == null)
        {
            dragTarget = transform.GetComponent<RectTransform>();
        }
        if (canvas == null)
        {
            canvas = FacadeMgr.uiMgr.Canvas.GetComponent<Canvas>();
        }
    }

    // Click=>pointerDown
    public void OnPointerDown(PointerEventData eventData)
    {
        // The last sibling draws on top of the others.
        dragTarget.SetAsLastSibling();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Dividing by scaleFactor turns screen pixels into canvas units.
        Vector2 newAnchorPos = dragTarget.anchoredPosition + (eventData.delta / canvas.scaleFactor);

        float YMax = Screen.height / canvas.scaleFactor - dragTarget.sizeDelta.y;

        float XMin = -((Screen.width / canvas.scaleFactor) - dragTarget.sizeDelta.x);

        // x stays in [XMin, 0] and y in [0, YMax]; on a 1920x1080 screen at scale 1, a 400x300
        // window gets x in [-1520, 0] and y in [0, 780].
        float minX = Mathf.Clamp(newAnchorPos.x, XMin, 0);
        float minY = Mathf.Clamp(newAnchorPos.y, 0, YMax);

        dragTarget.anchoredPosition = new Vector2(minX, minY);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
