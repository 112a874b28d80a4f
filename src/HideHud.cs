/*
 * Shows or hides its GameObject on OnShowHud and OnHideHud messages, subscribing in Start and
 * removing both subscriptions in OnDestroy so a destroyed object stops receiving them.
 */
using UnityEngine;

public class HideHud : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        FacadeMgr.AddMessage(Commands.OnHideHud,this,OnHideHud);
        FacadeMgr.AddMessage(Commands.OnShowHud,this,OnShowHud);
    }

    void OnHideHud(object[] parms)
    {
        gameObject.SetActive(false);
    }    
    void OnShowHud(object[] parms)
    {
        gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnHideHud, this);
        FacadeMgr.RemoveMessage(Commands.OnShowHud, this);
    }
}
