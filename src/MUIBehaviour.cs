/*
 * Empty MUIBase subclass, marked for Lua access and stateless hotfix patching.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
[Hotfix(HotfixFlag.Stateless)]
public class MUIBehaviour : MUIBase
{
}
