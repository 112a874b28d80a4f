/*
 * Subscribes only in play mode; on each message it forces the owning FSM into the state holding
 * this action, whatever state is current.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 消息节点监听器，当指定消息发生时变换playmaker图的当前状态为本状态
/// </summary>
public class MessageListener : FsmStateAction
{
    /// <summary>
    /// 要监听的消息
    /// </summary>
    public Commands listenedCommand;

    public override void Awake()
    {
        base.Awake();
        if(Application.isPlaying)
            FacadeMgr.AddMessage(listenedCommand,
                this, OnCallback);
    }

    private void OnCallback(params object[] parms)
    {
        base.Fsm.SetState(base.State.Name);
    }
}
