/*
 * Shows the input manager's team binding for slot index in this object's Text, and refreshes it on
 * each OnSettingChange message until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
public class GroupButtonTriggerKey:MonoBehaviour
{
	public int index;
	public Text text;
    private void Start()
    {
		FacadeMgr.AddMessage(Commands.OnSettingChange, this, OnSettingChange);
		text = GetComponent<Text>();
		text.text = FacadeMgr.inputMgr.teams[index].ToString();
	}

	void OnSettingChange(object[] parms)
	{
		text.text = FacadeMgr.inputMgr.teams[index].ToString();
	}


	private void OnDestroy()
	{
		FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
	}
}
