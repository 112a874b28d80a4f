/*
 * Shows the input manager's binding for player slot index in this object's Text, and refreshes it
 * on each OnSettingChange message until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterKeyTrigger : MonoBehaviour
{
	public int index;
	Text text;
    private void Start()
    {
		FacadeMgr.AddMessage(Commands.OnSettingChange, this, OnSettingChange);
		text = GetComponent<Text>();
		text.text = FacadeMgr.inputMgr.players[index].ToString();
		
	}
	void OnSettingChange(object[] parms)
	{
		text.text = FacadeMgr.inputMgr.players[index].ToString();
	}

	private void OnDestroy()
	{
		FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
	}
}
