/*
 * Redirects trap photons: any TrapPhoton that collides with this object is moved to the direction
 * transform's position and sent along its forward axis at the photon's initialSpeed.
 */
using UnityEngine;

public class RD : PhotonCtrlBase
{
    public Transform direction;

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject != null)
        {
            var tp = other.gameObject.GetComponent<TrapPhoton>();
            if (tp != null)
            {
                var rig = tp.GetComponent<Rigidbody>();
                rig.position = direction.transform.position;
                rig.velocity = direction.forward * tp.initialSpeed;
            }
        }
    }
}
