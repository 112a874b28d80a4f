/*
 * Wraps one Lua script as a state object with enter, update, exit and physics callbacks. The
 * constructor builds an environment table that falls back to Lua globals and exposes this object
 * to the script as self. It then loads Luas/<path>.lua, caches whichever named functions the
 * script defines, and runs Awake if present. Each callback method forwards to its cached function
 * and does nothing when the script lacks it. Destory clears the cached functions and disposes the
 * environment.
 */
#region Using
using System;
using UnityEngine;
using XLua;

#endregion

[LuaCallCSharp(GenFlag.No)]
public class LuaState
{
  private Action luaEnter;
  private Action luaUpdate;
  private Action luaExit;

  private Action<Collider> luaOnTriggerEnter;
  private Action<Collider> luaOnTriggerStay;
  private Action<Collider> luaOnTriggerExit;

  private Action<Collision> luaOnCollisionEnter;
  private Action<Collision> luaOnCollisionStay;
  private Action<Collision> luaOnCollisionExit;

  public GameObject gameObject;
  private LuaTable scriptEnv;

  #region override
  /// <summary>
  /// Leaves the object without an environment or callbacks, so every callback method is a no-op.
  /// </summary>
  public LuaState ()
  {
  }

  public LuaState (GameObject gameObject, string LuaTextPath)
  {
    this.gameObject = gameObject;


    //给脚本传递相关变量
    scriptEnv = LuaSumlator.MyLuaEnv.NewTable ();
    LuaTable meta = LuaSumlator.MyLuaEnv.NewTable ();
    // Setting __index to the global table lets the script read globals, while its own assignments
    // stay in scriptEnv.
    meta.Set ("__index", LuaSumlator.MyLuaEnv.Global);
    scriptEnv.SetMetaTable (meta);
    // This releases only the C# handle; scriptEnv still holds the metatable.
    meta.Dispose ();

    scriptEnv.Set ("self", this);

    var luaText = ResourceMgr.Load<TextAsset> ("Luas/" + LuaTextPath + ".lua", false);
    // Without a script asset the constructor stops here, with every callback left null and the
    // environment already created.
    if (luaText == null)
      return;
    FacadeMgr.luaMgr.LoadScript (luaText.text, gameObject.name + Localization.Get (90359) + LuaTextPath, ref scriptEnv);

    //执行脚本
    Action luaAwake = scriptEnv.Get<Action> ("Awake");
    // Functions are looked up once, so redefining them in Lua later does not change what these
    // methods call.
    scriptEnv.Get<string, Action> ("OnEnter", out luaEnter);
    scriptEnv.Get<string, Action> ("OnUpdate", out luaUpdate);
    scriptEnv.Get<string, Action> ("OnExit", out luaExit);
    scriptEnv.Get<string, Action<Collider>> ("OnTriggerEnter", out luaOnTriggerEnter);
    scriptEnv.Get<string, Action<Collider>> ("OnTriggerStay", out luaOnTriggerStay);
    scriptEnv.Get<string, Action<Collider>> ("OnTriggerExit", out luaOnTriggerExit);
    scriptEnv.Get<string, Action<Collision>> ("OnCollisionEnter", out luaOnCollisionEnter);
    scriptEnv.Get<string, Action<Collision>> ("OnCollisionStay", out luaOnCollisionStay);
    scriptEnv.Get<string, Action<Collision>> ("OnCollisionExit", out luaOnCollisionExit);
    if (luaAwake != null)
      luaAwake ();
  }

  public virtual void OnEnter ()
  {
    if (luaEnter != null)
      luaEnter ();
  }

  public virtual void OnUpdate ()
  {
    if (luaUpdate != null)
      luaUpdate ();
  }

  public virtual void OnExit ()
  {
    if (luaExit != null)
      luaExit ();
  }

  public virtual void OnTriggerEnter (Collider co)
  {
    if (luaOnTriggerEnter != null)
      luaOnTriggerEnter (co);
  }

  public virtual void OnTriggerStay (Collider co)
  {
    if (luaOnTriggerStay != null)
      luaOnTriggerStay (co);
  }

  public virtual void OnTriggerExit (Collider co)
  {
    if (luaOnTriggerExit != null)
      luaOnTriggerExit (co);
  }

  public virtual void OnCollisionEnter (Collision co)
  {
    if (luaOnCollisionEnter != null)
      luaOnCollisionEnter (co);
  }

  public virtual void OnCollisionStay (Collision co)
  {
    if (luaOnCollisionStay != null)
      luaOnCollisionStay (co);
  }

  public virtual void OnCollisionExit (Collision co)
  {
    if (luaOnCollisionExit != null)
      luaOnCollisionExit (co);
  }

  public virtual void Destory ()
  {
    luaEnter = null;
    luaUpdate = null;
    luaExit = null;
    luaOnTriggerEnter = null;
    luaOnTriggerStay = null;
    luaOnTriggerExit = null;
    luaOnCollisionEnter = null;
    luaOnCollisionStay = null;
    luaOnCollisionExit = null;
    scriptEnv.Dispose ();
  }
  #endregion
}
