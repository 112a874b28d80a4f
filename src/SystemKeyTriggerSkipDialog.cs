/*
 * Shows the key bound to changeTarget on a child Text named "Text", or on a Text on this object
 * when no such child exists. The text is refreshed at Start and on each OnSettingChange message.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 打开菜单等等系统操作
/// </summary>
[DisallowMultipleComponent]
public class SystemKeyTriggerSkipDialog : MonoBehaviour
{
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        text = Utility.FindChild<Text>(this.transform, "Text");

        // This fallback lets the component sit directly on a label.
        if (text == null)
        {
            this.text = this.transform.GetComponent<Text>();
        }

        OnSettingChange(null);
        FacadeMgr.AddMessage(Commands.OnSettingChange, this, OnSettingChange);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
    }

    void OnSettingChange(params object[] parms)
    {
        text.text = FacadeMgr.inputMgr.changeTarget.ToString();
    }
}
