/*
 * Shows each listed button only while the player owns a prop whose propfuc matches the button's
 * numeric name and that is not marked NoCombineMaterial. The buttons are refreshed when this
 * object is enabled and whenever a ChangePropInfo message arrives.
 */
using System.Collections.Generic;
using System.Linq;
using SavingAndLoading;
using UnityEngine;
using UnityEngine.UI;

public class ShowButtonWhenHas : MonoBehaviour
{
    public List<Button> buttons = new List<Button>();

    [ContextMenu("SSS")]
    public void FindButtons()
    {
        // Editor context-menu helper that refills the list from the child buttons.
        buttons = GetComponentsInChildren<Button>(transform).ToList();
    }
    
    void Start()
    {
        FacadeMgr.AddMessage(Commands.ChangePropInfo, this, OnChangeProp);
    }

    void OnEnable()
    {
        SetState();
    }

    void OnChangeProp(object[] parms)
    {
        SetState();
    }

    void SetState()
    {
        foreach (var button in buttons)
        {
            var type = (GameTypes.PropFuc)Utility.CTInt(button.name);
            button.gameObject.SetActive(FacadeMgr.gameData.props.Any(x=>x.Value.GetProp().propfuc == type && !x.Value.GetProp().NoCombineMaterial));
        }
    }

    /// <summary>
    /// Returns the numeric name of the first button in list order that passes the same test, or
    /// 1201 when none does.
    /// </summary>
    public int GetFirstOpen()
    {
        foreach (var button in buttons)
        {
            var type = (GameTypes.PropFuc)Utility.CTInt(button.name);
            if (FacadeMgr.gameData.props.Any(x=>x.Value.GetProp().propfuc == type && !x.Value.GetProp().NoCombineMaterial))
            {
                return Utility.CTInt(button.name);
            }
        }
        return 1201;
    }
    
    void OnDestroy()
    {
        // Removes the handler registered in Start.
        FacadeMgr.RemoveMessage(Commands.ChangePropInfo, this);
    }
}
