/*
 * Lets a message trigger this object's Button. Start looks up ConfigInfo.Speaks[eventIndex] and
 * subscribes to its Commands value, and each such message invokes the button's onClick. The
 * subscription is made only when eventIndex is in range and is removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpeechCommand : MonoBehaviour
{
    public int eventIndex = 0;
    Commands _commands;
    private Button _button;

    bool register = false;
    // Start is called before the first frame update
    void Start()
    {
        if (ConfigInfo.Speaks.Count == 0)
            return;

        _button = GetComponent<Button>();

        if (eventIndex < ConfigInfo.Speaks.Count)
        {
            var speechInfo = ConfigInfo.Speaks[eventIndex];
            _commands = speechInfo.Commands;
            FacadeMgr.AddMessage(_commands, this, OnCommand);
            register = true;
        }
    }

    void OnDestroy()
    {
        if (register)
        {
            FacadeMgr.RemoveMessage(_commands, this);
        }
    }

    void OnCommand(params object[] parms)
    {
        _button?.onClick?.Invoke();
    }
}
