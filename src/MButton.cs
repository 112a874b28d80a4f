/*
 * Sends each pointer click to a separate event for the left, middle or right button, and greys its
 * image while not interactable. A static flag shared by every instance is set while the pointer is
 * over any of these buttons and cleared on exit.
 */
using System.Timers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using UnityEngine.UI;
using UniRx;

public class MButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Image img;
    public static bool cantmove;
    public UnityEvent leftClick;
    public UnityEvent middleClick;
    public UnityEvent rightClick;
    public ReactiveProperty<bool> interactable;
    /// <summary>
    /// Awake creates new events, so listeners must be added after it runs; anything set in the
    /// inspector is replaced.
    /// </summary>
    private void Awake()
    {
        img = GetComponent<Image>();
        leftClick = new UnityEvent();
        middleClick = new UnityEvent();
        rightClick = new UnityEvent();
        interactable = new ReactiveProperty<bool>(true);
        // The subscription fires at once with true, so the image starts white, and it is disposed
        // with this component.
        interactable.Subscribe(value =>
        {
            img.color = value ? Color.white : Color.gray;
        }).AddTo(this);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            leftClick.Invoke();

        }
        else if (eventData.button == PointerEventData.InputButton.Middle)
        {
            middleClick.Invoke();

        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            rightClick.Invoke();
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        cantmove = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        cantmove = false;
    }
}
