/*
 * Once the controlled player enters, the agent chases that player's position every frame until the
 * trap-finished message stops and hides it.
 */
using BattleCore.MPCore;
using UnityEngine;
using UnityEngine.AI;

public class TrapEntropySprite : TrapBase
{
    public NavMeshAgent NavMeshAgent;

    private bool startTrack;

    public override void OnStart()
    {
        base.OnStart();
        FacadeMgr.AddMessage(Commands.OnTrapFinished, this, OnFinish);
    }

    private void OnFinish(object[] parms)
    {
        NavMeshAgent.isStopped = true;
        NavMeshAgent.gameObject.SetActive(false);
    }

    public override void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerEnter(target);

        // Only the controlled player starts the chase; other players entering have no effect.
        if (target == MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value)
        {
            startTrack = true;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (startTrack)
        {
            // The controlled player is read anew each frame, so the chase follows a switch of
            // character.
            NavMeshAgent.SetDestination(MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value.transform.position);
        }
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnTrapFinished, this);
    }
}
