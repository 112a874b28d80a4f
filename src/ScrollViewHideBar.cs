/*
 * Fits a ScrollRect's content to the current GameOptions form and hides any scrolling the form
 * does not need. Awake only caches the ScrollRect, and UpdateScrollBars is called from outside
 * when the form changes. That method reads the form at GameOptions.currentForm and grows the
 * content rect to the form's size. It then turns vertical and horizontal scrolling, and their
 * handle images, off when the scroll view is already as large as the form.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollViewHideBar : MonoBehaviour
{
	public ScrollRect scrollview1;
	/// <summary>
	/// When false, only the content height is grown to fit the form.
	/// </summary>
	public bool UpdateWidth;
	RectTransform contentRect;
	RectTransform scrollviewRect;
	Scrollbar verticalBar;
	Scrollbar horizontalBar;
	
	// Use this for initialization
	void Awake ()
	{
		scrollview1 = this.gameObject.GetComponent<ScrollRect>();
		
		if(scrollview1 == null)
			Debug.Log("[ScrollViewHideBar] No attached ScrollRect.");
		
		if(GameOptions.Instance == null)
		{
			Debug.Log("[ScrollViewHideBar] No GameOptions component running.");
			return;
		}
	}
	
	public void UpdateScrollBars()
	{
		// Both start at zero, so a form with a negative size delta counts as zero.
		float parentHeight = 0;
		float parentWidth = 0;
		
		contentRect = scrollview1.content.GetComponent<RectTransform>();
		scrollviewRect = scrollview1.transform.GetComponent<RectTransform>();
		
		//get that current form that is not deleted
		if(GameOptions.Instance.Forms.Count == 0)
			return;
		
		// currentForm must be a valid index; with 3 forms it may be 0 to 2.
		if(GameOptions.Instance.currentForm+1 > GameOptions.Instance.Forms.Count)
			return;
		
		Transform form = GameOptions.Instance.Forms[GameOptions.Instance.currentForm];
		
		//set the scrollview size to show the parent form size
		if(form.GetComponent<RectTransform>().sizeDelta.y > parentHeight)
			parentHeight = form.GetComponent<RectTransform>().sizeDelta.y;
		
		if(form.GetComponent<RectTransform>().sizeDelta.x > parentWidth)
			parentWidth = form.GetComponent<RectTransform>().sizeDelta.x;
		
		
		//check to see if the form size is bigger than the content size
		
		if(parentHeight > contentRect.sizeDelta.y)
		{
			//if so, then change the content size
			contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, parentHeight);
		}
		
		//did we select to update width?
		if(UpdateWidth)
		{
			//check to see the width as well
			if(parentWidth > contentRect.sizeDelta.x)
			{
				contentRect.sizeDelta = new Vector2(parentWidth, contentRect.sizeDelta.y);
			}
		}
		
		
		if(GameOptions.Instance.EnableDebugging)
			Debug.Log("[ScrollViewHideBar] Form height: "+parentHeight+", ScrollRect height: "+scrollviewRect.sizeDelta.y);
		
		//check to see if the ScrollRect size is bigger than the content size
		if(scrollviewRect.sizeDelta.y > parentHeight || CompareFloats(scrollviewRect.sizeDelta.y, parentHeight))
		{
			//if so, then disable the vertical scrollbar
			scrollview1.vertical = false;
			scrollview1.verticalScrollbar.handleRect.GetComponent<Image>().enabled = false;
			
			if(GameOptions.Instance.EnableDebugging)
				Debug.Log("[ScrollViewHideBar] Hide Vertical Scroll Bar.");
		} else {
			scrollview1.vertical = true;
			scrollview1.verticalScrollbar.handleRect.GetComponent<Image>().enabled = true;
			
			if(GameOptions.Instance.EnableDebugging)
				Debug.Log("[ScrollViewHideBar] Show Vertical Scroll Bar.");
		}
		
		// Width uses >= as well as the 0.1 tolerance, so equal widths hide the horizontal bar.
		if(scrollviewRect.sizeDelta.x >= parentWidth || CompareFloats(scrollviewRect.sizeDelta.x, parentWidth))
		{
			//if so, then disable the horizontal scrollbar
			scrollview1.horizontal = false;
			scrollview1.horizontalScrollbar.handleRect.GetComponent<Image>().enabled = false;
			
			if(GameOptions.Instance.EnableDebugging)
				Debug.Log("[ScrollViewHideBar] Hide Horizontal Scroll Bar.");
		} else {
			scrollview1.horizontal = true;
			scrollview1.horizontalScrollbar.handleRect.GetComponent<Image>().enabled = true;
			
			if(GameOptions.Instance.EnableDebugging)
				Debug.Log("[ScrollViewHideBar] Show Horizontal Scroll Bar.");
		}
	}
	
	/// <summary>
	/// Returns true when the two values differ by less than 0.1, e.g. 299.95 and 300.
	/// </summary>
	public bool CompareFloats(float a1, float b1)
    {
        const float epsilon = .1f; // some small number
        return Mathf.Abs(a1 - b1) < epsilon;
    }
}
