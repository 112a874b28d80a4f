/*
 * Shows a tooltip with this option's comment while the pointer is over it. It uses the
 * TooltipWindow on the tooltip window that GameOptions holds. Awake caches that TooltipWindow, and
 * the pointer enter and exit handlers then position, fill, show and hide it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OptionTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public string comment;
	public float width = 200.0f;
	public float height = 25.0f;
	public float offsetX = 60.0f;
	public float offsetY = -10.0f;
	
	TooltipWindow tooltip;
	
	// Use this for initialization
	void Awake()
	{
		if(GameOptions.Instance == null)
		{
			Debug.Log("[InputKeySet] No GameOptions component running.");
			return;
		}
		
		if(GameOptions.Instance.tooltipWindow == null)
		{
			Debug.Log("[OptionTooltip] No GameOptions found with the OptionsWindow Tag!");
			return;
		}
		
		tooltip = GameOptions.Instance.tooltipWindow.GetComponent<TooltipWindow>();
		
		if(GameOptions.Instance.tooltipWindow == null)
		{
			Debug.Log("[OptionTooltip] Tooltip window not set in GameOptions!");
			return;
		}
	}
	
	public void OnPointerEnter(PointerEventData data)
	{
		// An empty or single-space comment shows no tooltip.
		if(comment == "" || comment == " ")
			return;
		
		if(GameOptions.Instance == null)
			return;
			
		if(GameOptions.Instance.tooltipWindow == null)
			return;
			
		// The offsets are added to the pointer's screen position; for example, a pointer at (400,
		// 300) with the default offsets gives (460, 290).
		Vector3 pos = new Vector3(data.position.x + offsetX, data.position.y + offsetY, 0);
		// Hiding first resets the window before it is refilled and shown again.
		tooltip.HideToolTip();
		tooltip.SetupTooltipCustom(comment, pos, width, height);
		tooltip.ShowToolTip();
	}
	
	public void OnPointerExit(PointerEventData data)
	{
		if(GameOptions.Instance == null)
			return;
			
		if(GameOptions.Instance.tooltipWindow == null)
			return;
			
		tooltip.HideToolTip();
	}
}
