/*
 * Each frame turns this object to face the direction from GetMouseDir, masked to layer 25.
 */
using UnityEngine;

public class AimArrow : MonoBehaviour
{
    void Update()
    {
        transform.rotation = Quaternion.LookRotation(Utility.Instance.GetMouseDir(transform, 1 << 25));
    }
}
