/*
 * While enabled, adds x, y, z degrees to the local Euler angles about every 0.0167 seconds;
 * disabling cancels the repeat.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float x, y, z;
    void OnEnable()
    {
        InvokeRepeating("Rotate", 0, 0.0167f);//60fps
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void Rotate()
    {
        transform.localEulerAngles = transform.localEulerAngles + new Vector3(x, y, z);
    }
}
