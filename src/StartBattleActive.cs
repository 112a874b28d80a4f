/*
 * Keeps this object hidden until the battle-start message arrives. It subscribes in Awake and
 * hides itself, shows itself when the message comes, and unsubscribes when destroyed.
 */
using UnityEngine;

public class StartBattleActive : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStart);
        this.gameObject.SetActive(false);
    }

    void OnStart(object[] parms)
    {
        this.gameObject.SetActive(true);
    }

    void OnDestroy()
    {

        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
    }
}
