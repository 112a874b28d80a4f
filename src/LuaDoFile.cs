/*
 * Hands its instruction string to the Lua manager's LoadScript once, in Start.
 */
using UnityEngine;

public class LuaDoFile : MonoBehaviour
{
    public string instruction;

	// Use this for initialization
	void Start()
    {
        FacadeMgr.luaMgr.LoadScript(instruction);
	}
}
