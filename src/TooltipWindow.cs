/*
 * Owns a single tooltip panel that other components fill, move, show and hide. Awake hides the
 * panel only when GameOptions, its tooltip window, the panel and the text are all present. Each
 * method does nothing when the panel is missing, and toolTipState records whether the panel was
 * last shown or hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipWindow : MonoBehaviour
{
	public GameObject ToolTip_UI; //can just be the tooltipwindow UI that has the ToolTip component
	public Text toolTipDesc; //the text that tells details about the option
	public bool toolTipState;
	
	// Use this for initialization
	void Awake ()
	{
		//is GameOptions.Instance running?
		if(GameOptions.Instance == null)
		{
			Debug.Log("[OptionTooltip] No GameOptions component running.");
			return;
		}
		
		//check to see if GameOptions has a tooltip window
		if(GameOptions.Instance.tooltipWindow == null)
		{
			Debug.Log("[OptionTooltip] Tooltip window not set in GameOptions!");
			return;
		}
		
		//check to see if this window object has a tooltip window and description field
		if(ToolTip_UI == null)
		{
			Debug.Log("[OptionTooltip] Tooltip gameobject UI not set!");
			return;
		}
		
		if(toolTipDesc == null)
		{
			Debug.Log("[OptionTooltip] Tooltip description text not set!");
			return;
		}
		
		HideToolTip();
	}
	
	public void SetupTooltipCustom(string text1, Vector2 pos1, float width, float height)
	{
		if(toolTipDesc == null || ToolTip_UI == null)
			return;
		
		//fill the value of our tooltip text with what we want the tooltip to say
		toolTipDesc.text = "";
		toolTipDesc.text = text1;
		
		// The panel is resized to the caller's width and height, then placed at pos1 as its world
		// position.
		ToolTip_UI.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		
		ToolTip_UI.transform.position = pos1;
	}
	
	public void ShowToolTip()
	{
		if(ToolTip_UI == null)
			return;
		
		ToolTip_UI.SetActive(true);
		// toolTipState is set only after SetActive, and only by these two methods.
		toolTipState = true;
	}
	
	public void HideToolTip()
	{
		if(ToolTip_UI == null)
			return;
		
		ToolTip_UI.SetActive(false);	
		toolTipState = false;
	}
}
