/*
 * Shows the key currently bound to OpenPropUseMenu on a child Text named "Text". It fills the text
 * at Start and again on every OnSettingChange message until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置系统键位
/// </summary>
public class SystemKeyTrigger : MonoBehaviour
{
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        text = Utility.FindChild<Text>(this.transform, "Text");
        OnSettingChange(null);
        FacadeMgr.AddMessage(Commands.OnSettingChange, this, OnSettingChange);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
    }

    void OnSettingChange(params object[] parms)
    {
        text.text = FacadeMgr.inputMgr.OpenPropUseMenu.ToString();
    }
}
