/*
 * Static physics and lookup helpers exposed to Lua: ray and sphere casts, picking a ground point
 * under the mouse, and finding a typed action inside a named PlayMaker state.
 */
using System;
using System.Linq.Expressions;
using HutongGames.PlayMaker;
using UnityEngine;
using XLua;

[LuaCallCSharp]
public class Extension : MonoBehaviour
{
    public static bool Raycast(Vector3 pos, Vector3 dir, float distance, int layer, out RaycastHit raycastHit)
    {
        return Physics.Raycast(new Ray(pos, dir), out raycastHit, distance, layer);
    }
    public static Collider[] SphereCast(Vector3 pos, float radius)
    {
        return Physics.OverlapSphere(pos, radius);
    }
    /// <summary>
    /// Unlike Raycast, which takes a ready layer mask, this takes a single layer index and shifts
    /// it into a mask.
    /// </summary>
    public static Collider[] SphereCastByLayer(Vector3 pos, float radius, int layer)
    {
        return Physics.OverlapSphere(pos, radius, 1 << layer);
    }
    /// <summary>
    /// Uses Unity's overloaded equality, so a destroyed object also counts as null.
    /// </summary>
    public static bool IsNull(UnityEngine.Object o)
    {
        return o == null;
    }
    public static Vector3 GetNearPosition(GameObject me, GameObject target)
    {
        return Physics.ClosestPoint(me.transform.position, target.GetComponent<Collider>(),
            target.transform.position, target.transform.rotation);
    }
    public static Vector3 GetGroundPos(GameObject me)
    {
        RaycastHit hit;
        // Casts from the main camera through the mouse for up to 100 units against three fixed
        // layers. A hit on something with IBeHit snaps to the nearest point on its collider, and
        // any other hit returns the hit point. A miss falls back to five units in front of me.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, (1 << 8) | (1 << 30) | (1 << 31)))
        {
            var beHit = hit.collider.gameObject.GetComponent<IBeHit>();
            if (beHit != null)
            {
                return GetNearPosition(me, hit.collider.gameObject);
            }
            else
            {
                return hit.point;
            }
        }
        else
        {
            return me.transform.position + me.transform.forward * 5;
        }
    }
    /// <summary>
    /// Searches only the first state whose name matches exactly, returns that state's first action
    /// of type T, and returns null when no state or action matches.
    /// </summary>
    public static T FindAction<T>(string stateName, PlayMakerFSM fsm) where T : FsmStateAction
    {
        foreach (FsmState state in fsm.FsmStates)
        {
            if (state.Name.Equals(stateName))
            {
                for (int i = 0; i < state.Actions.Length; i++)
                {
                    FsmStateAction stateAction = state.Actions[i];
                    if (stateAction is T)
                    {
                        return stateAction as T;
                    }
                }
                break;
            }
        }
        return default(T);
    }
}
