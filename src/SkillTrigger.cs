/*
 * Shows the input binding stored at position index of inputMgr.skills as text, rewriting it
 * whenever OnSettingChange is broadcast.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillTrigger : MonoBehaviour
{
    public int index;
    Text text;
    void Start()
    {
        FacadeMgr.AddMessage(Commands.OnSettingChange, this, OnSettingChange);
        text = GetComponent<Text>();
        // index must be a valid position in inputMgr.skills.
        text.text = FacadeMgr.inputMgr.skills[index].ToString();
    }
    void OnSettingChange(object[] parms)
    {
        text.text = FacadeMgr.inputMgr.skills[index].ToString();
    }
    void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
    }
}
