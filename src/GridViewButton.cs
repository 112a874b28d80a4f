/*
 * A Button that keeps normal click handling for the left mouse button, raises rightClick for the
 * right one and ignores others.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Token: 52D5F38C43790F28D6485016F48ADFE617BB353C
public class GridViewButton : Button
{
	public UnityEvent rightClick;

	// Token: 548E730D1405046E8D58C82E5764FFCED3340483
	public override void OnPointerClick(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left)
		{
			base.OnPointerClick(eventData);
		}
		else if (eventData.button == PointerEventData.InputButton.Right)
		{
			rightClick.Invoke();
		}
	}
}
