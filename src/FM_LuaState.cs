/*
 * Bridges a PlayMaker state to a LuaState built from a script path. Awake creates the LuaState for
 * the owner game object, and the enter, update and exit calls plus trigger and collision callbacks
 * are forwarded to it. Awake must run before any forward, because every forward dereferences
 * state. UseTrigger and UseCollision switch the FSM's 3D trigger and collision handling for all
 * three phases together.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class FM_LuaState : FsmStateAction
{
    public FsmString LuaTextPath;
    public FsmOwnerDefault gameObject;
    public LuaState state;
    public bool UseTrigger;
    public bool UseCollision;

    GameObject go;

    public override void Awake()
    {
        base.Awake();
        // Resolves the owner target once, so the LuaState is bound to this object for the action's
        // lifetime.
        go = Fsm.GetOwnerDefaultTarget(gameObject);
        // Replaces any LuaState assigned to the public field; the path value is read only here.
        state = new LuaState(go, LuaTextPath.Value);
        // Chained assignment sets enter, exit and stay to the same flag; when it is false, the FSM
        // does not handle those events.
        Fsm.HandleCollisionEnter = Fsm.HandleCollisionExit = Fsm.HandleCollisionStay =  UseCollision;
        Fsm.HandleTriggerEnter =  Fsm.HandleTriggerStay = Fsm.HandleTriggerExit = UseTrigger;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        state.OnEnter();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        state.OnUpdate();
    }

    public override void OnExit()
    {
        base.OnExit();
        state.OnExit();
    }

    public override void DoTriggerEnter(Collider other)
    {
        base.DoTriggerEnter(other);
        state.OnTriggerEnter(other);
    }

    public override void DoTriggerStay(Collider other)
    {
        base.DoTriggerStay(other);
        state.OnTriggerStay(other);
    }

    public override void DoTriggerExit(Collider other)
    {
        base.DoTriggerExit(other);
        state.OnTriggerExit(other);
    }

    public override void DoCollisionEnter(Collision collisionInfo)
    {
        base.DoCollisionEnter(collisionInfo);
        state.OnCollisionEnter(collisionInfo);
    }

    public override void DoCollisionStay(Collision collisionInfo)
    {
        base.DoCollisionStay(collisionInfo);
        state.OnCollisionStay(collisionInfo);
    }

    public override void DoCollisionExit(Collision collisionInfo)
    {
        base.DoCollisionExit(collisionInfo);
        state.OnCollisionExit(collisionInfo);
    }
}
