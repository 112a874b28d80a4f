/*
 * Moves the object along its forward direction from its start position to a point Distance ahead,
 * with the curve ac mapping elapsed time over duration to the blend factor.
 */
using UnityEngine;

public class MMove : MonoBehaviour
{
    public float Distance;
    public float duration;
    Vector3 orignal;
    Vector3 end;
    public AnimationCurve ac;
    float acc = 0;

    void Start()
    {
        orignal = transform.position;
        end = orignal + transform.forward * Distance;
    }

    void Update()
    {
        transform.position = Vector3.Lerp(orignal, end, ac.Evaluate(acc / duration));
        acc += Time.deltaTime;
    }
}
