/*
 * After the battle-start message, spawns createObjs at createPos every duration seconds while a
 * player stays inside.
 */
using UnityEngine;

public class TrapCreator : TrapBase
{
    public bool startBattle;
    private float acc;
    public float duration;
    private bool canSpwan;
    public Transform createPos;
    public GameObject createObjs;

    public override void OnStart()
    {
        base.OnStart();
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStartBattle);
        // Starting full lets the first spawn happen on the first frame a player is inside after
        // the battle has started. With duration 2, the next spawn follows after two more seconds
        // of presence.
        acc = duration;
    }

    private void OnStartBattle(object[] parms)
    {
        startBattle = true;
    }

    public override void OnTrapTriggerArea(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerArea(target);
        if (!startBattle)
        {
            return;
        }
        acc += Time.deltaTime;
        if (acc >= duration)
        {
            var obj = ResourceMgr.CreateObj(createObjs, createPos.position, createPos.forward);
            obj.SetActive(true);

            acc = 0;
        }
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
    }
}
