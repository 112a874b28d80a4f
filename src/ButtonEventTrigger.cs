/*
 * Labels a button with the key bound to one skill slot and clicks that button when the key is
 * pressed. The label is refreshed whenever settings change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonEventTrigger : MonoBehaviour
{
    public int index;
    public Button btn;
    public Text text;


    // Use this for initialization
    void Start()
    {
        RefreshKeyCode();    
        FacadeMgr.AddMessage(Commands.OnSettingChange,this,OnSettingChange);
    }

    private void OnDestroy()
    {   
       FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
    }
    
    private void OnSettingChange(object[] parms)
    {   
        RefreshKeyCode();
    }

    
    private void RefreshKeyCode()
    {
        // index selects the slot in inputMgr.skills and must lie inside that array.
        text.text = FacadeMgr.inputMgr.skills[index].ToString();   
    }


    // Update is called once per frame
    void Update()
    {
       // Invoking onClick runs the button's listeners directly, even when the button is not
       // interactable.
       if (InputManager.GetKeyDown(FacadeMgr.inputMgr.skills[index]))
        {
            btn.onClick.Invoke();
        }

    }
}
