/*
 * Holds a string Id for configuration records, exposed to Lua through xLua.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp]
public class ConfigBase
{
    string id;
    public string Id { get => id; set => id = value; }

    
}
