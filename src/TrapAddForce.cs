/*
 * At start, pushes this object's Rigidbody forward with force startDir.
 */
using UnityEngine;

public class TrapAddForce : TrapBase
{
    public float startDir;

    public override void OnStart()
    {
        base.OnStart();
        GetComponent<Rigidbody>().AddForce(transform.forward * startDir);
    }
}
