/*
 * Shows the input manager's god-skill binding in this object's Text, and refreshes it on each
 * OnSettingChange message until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GodSkillTrigger : MonoBehaviour
{
    Text text;
    private void Start()
    {
        FacadeMgr.AddMessage(Commands.OnSettingChange, this, OnSettingChange);
        text = GetComponent<Text>();
        text.text = FacadeMgr.inputMgr.godSkill.ToString();
    }

    void OnSettingChange(object[] parms)
    {
        text.text = FacadeMgr.inputMgr.godSkill.ToString();
    }


    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
    }
}
