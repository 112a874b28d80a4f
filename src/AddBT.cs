/*
 * A PlayMaker action that, on entering its state, gives the owner object a behaviour tree if it
 * has none. The tree loads an external tree from resources and is set to restart whenever it
 * completes.
 */
using BehaviorDesigner.Runtime;
using HutongGames.PlayMaker;
using UnityEngine;

public class AddBT : FsmStateAction
{
    private GameObject go;
    public FsmOwnerDefault gameObject;
    public BehaviorTree bt;

    public override void Awake()
    {
        base.Awake();
        go = Fsm.GetOwnerDefaultTarget(gameObject);
        // The lookup runs once in Awake. OnEnter adds a component only when that lookup found
        // nothing, and keeps the one it added for later entries.
        bt = go.GetComponent<BehaviorTree>();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        if (bt == null)
        {
            bt = go.AddComponent<BehaviorTree>();
            bt.ExternalBehavior = ResourceMgr.Load<ExternalBehaviorTree>("BehaviourTemplate/PlayerCtrl");
            bt.RestartWhenComplete = true;
            bt.enabled = true;
        }
    }
}
