/*
 * Shows the input manager's godTime in the child Text. It is set once in Start and refreshed on
 * every OnSettingChange message until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
public class KeyTrigger : MonoBehaviour
{
    public Text text;
    void Start()
    {
        text = Utility.FindChild<Text>(transform, "Text");
        OnSettingChange(null);
        FacadeMgr.AddMessage(Commands.OnSettingChange, this, OnSettingChange);
    }
    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
    }
    void OnSettingChange(object[] parms)
    {
        text.text = FacadeMgr.inputMgr.godTime.ToString();
    }
}
