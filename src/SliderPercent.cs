/*
 * Keeps a Text showing the attached Slider's value, either as a percent of its range or as a raw
 * decibel number. A listener added in Awake updates the text on every value change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderPercent : MonoBehaviour 
{
	public Slider slider1;
	public Text percentText;
	
	public bool showDecibals = false;
	
	// Use this for initialization
	void Awake ()
	{
		//get a reference to the slider, since we are coupled it should just be this gameobjects Slider component
		slider1 = this.gameObject.GetComponent<Slider>();
		
		if(slider1 != null)
		{
			//add an AddListener method to this slider to detect when the value changes
			slider1.onValueChanged.AddListener(delegate {UpdatePercentText(); });
		}
	}
	
	public void UpdatePercentText()
	{
		if(slider1 == null || percentText == null)
		{
			Debug.Log("[SliderPercent] Slider or Text not set.");
			return;
		}
			
		string text1 = "0%";
		float min = slider1.minValue;
		float max = slider1.maxValue;
		float value = slider1.value;
		
		// Zeros are swapped for a tiny value; with min 0, max 1 and value 0.5 the percent still
		// works out to about 50.
		if(min == 0)
			min = 0.000001f;
		
		if(value == 0)
			value = 0.000001f;
		
		if(max == 0)
			max = 0.000001f;
		
		//check to see if we are at max
		if(CompareFloats(value, max) && showDecibals == false)
		{
			percentText.text = "100%";
			return;
		}
		
		if(showDecibals)
		{
			//convert the slider value to a decibals
			text1 = value.ToString("0.00") + " dB";
		}
		else
		{
			//convert the slider value to a percent
			float total = max - min;
			text1 = System.Math.Abs(((value-min) / total) * 100).ToString("0") + "%";
		}
		
			
		percentText.text = text1;
	}
	
	public bool CompareFloats(float a1, float b1)
    {
        const float epsilon = .000001f; // some small number
        return Mathf.Abs(a1 - b1) < epsilon;
    }
}
