/*
 * A PlayMaker action that routes a state's enter, update and exit to Lua. On Awake it registers
 * with the owner's LuaStateMachine to receive the shared environment. It then looks up functions
 * named after the state: a state called Idle uses Idle_OnEnter, Idle_OnUpdate and Idle_OnExit. Any
 * of these that are missing are skipped.
 */
#region Using
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using XLua;
#endregion


[CSharpCallLua]
public class MState:FsmStateAction,IDisposable
{
  #region Dispose
  private LuaTable scriptEnv;
  private Action luaEnter;
  private Action luaUpdate;
  private Action luaExit;

  public LuaTable ScriptEnv { get { return scriptEnv; } set { scriptEnv = value; } }


  public override void Awake ()
  {
    base.Awake ();
    var behavior = Fsm.Owner.GetComponent<LuaStateMachine> ();
    if (behavior != null)
      behavior.RegisterState (this);
    // Uses the environment that RegisterState has just assigned.
    scriptEnv.Get<string, Action> (State.Name + "_OnEnter", out luaEnter);
    scriptEnv.Get<string, Action> (State.Name + "_OnUpdate", out luaUpdate);
    scriptEnv.Get<string, Action> (State.Name + "_OnExit", out luaExit);
  }

  public override void OnEnter ()
  {
    base.OnEnter ();
    if (luaEnter != null)
      luaEnter ();
  }

  public override void OnUpdate ()
  {
    base.OnUpdate ();
    if (luaUpdate != null)
      luaUpdate ();
  }

  public override void OnExit ()
  {
    base.OnExit ();
    if (luaExit != null)
      luaExit ();
  }

  public void Dispose ()
  {
    // Called by LuaStateMachine when it is destroyed. From then on, this state's hooks do nothing.
    luaEnter = luaUpdate = luaExit = null;
  }
  #endregion
}
