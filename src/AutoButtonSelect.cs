/*
 * Makes the attached Toggle the selected tab whenever the menu opens. It turns off every toggle in
 * its group, waits a frame, then turns this one on so its change event runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class AutoButtonSelect : MonoBehaviour
{
	public Toggle toggle1;
	public bool isClicked;
	
	// Use this for initialization
	void Start()
	{
		//find the toggle for the button
		toggle1 = this.gameObject.GetComponent<Toggle>();
		if(toggle1 != null)
		{
			//force the toggle to true so it can call the OnToggle event
			toggle1.isOn = true;
		}
	}
	
	void OnEnable()
	{
		//when this script runs (when the menu is loaded)
		if(toggle1 != null)
		{
			//start the coroutine to select the 1st menu button
			StartCoroutine(Select1stMenuButton());
		}
	}
	
	/// <summary>
	/// Needs toggle1.group to be set. Turning the group off first means that switching this toggle
	/// on is a real change.
	/// </summary>
	IEnumerator Select1stMenuButton()
	{
		//turn all toggles off so that we can force one of them to activate
		toggle1.group.SetAllTogglesOff(true); 
		yield return null; //wait a frame
		toggle1.isOn = true; //force the toggle to true so that it can call the on toggle event
	}
}
