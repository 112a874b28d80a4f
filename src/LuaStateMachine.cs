/*
 * Hosts one Lua environment shared by the PlayMaker FSM on the same object. Init binds self and
 * fsm, loads the script at LuaScriptPath and runs its Init function. MState actions register here
 * and receive this environment. On destroy, every registered state's callbacks are cleared and the
 * environment is disposed.
 */
#region Using
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
#endregion

[RequireComponent(typeof(PlayMakerFSM))]
public class LuaStateMachine : MonoBehaviour
{
  List<MState> states = new List<MState>();
  private PlayMakerFSM fsm;
  private MState[] mstates;
  public TextAsset asset;
  public string LuaScriptPath;
  private Action luaAwake;

  private LuaTable scriptEnv;

  public bool autoInit;

  private void Awake ()
  {
    if (autoInit)
      Init ();
  }

  public void Init ()
  {
    fsm = GetComponent<PlayMakerFSM> ();
    //绑定变量环境
    LuaSumlator.BindScriptEnv (ref scriptEnv);

    //绑定变量
    scriptEnv.Set ("self", this);
    scriptEnv.Set ("fsm", fsm);


    //执行脚本
    asset = ResourceMgr.SafeLoadLuaScript (LuaScriptPath, this.ToString () + "  " + LuaScriptPath, ref scriptEnv);
    Action luaAwake = scriptEnv.Get<Action> ("Init");
    if (luaAwake != null)
      luaAwake ();
  }

  public void RegisterState (MState mstate)
  {
    // MState reads the environment right after registering, so Init must already have run by the
    // time the FSM's actions wake.
    states.Add (mstate);
    mstate.ScriptEnv = scriptEnv;
  }

  public virtual void Destory ()
  {
    foreach (var item in states) {
      item.Dispose ();
    }
    luaAwake = null;
    scriptEnv.Dispose ();
  }

  private void OnDestroy ()
  {
    Destory ();
  }
}
