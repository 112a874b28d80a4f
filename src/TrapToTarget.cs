/*
 * Trap that warps the Player-tagged NavMeshAgent to firer's position and, when distance exceeds
 * 12, hands that distance to the follow camera.
 */
using UnityEngine;
using UnityEngine.AI;

public class TrapToTarget : TrapCtrlBase
{
    public Transform firer;
    public float distance;
    public override void Trigger()
    {
        base.Trigger();
        
        GameObject.FindWithTag("Player").GetComponent<NavMeshAgent>().Warp(firer.transform.position);
        if (distance > 12.0f)
        {
            MonoSingleton<FinshCameraFollow>.Instance.distance = distance;
        }

    }
}
