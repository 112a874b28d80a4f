/*
 * Animator state behaviour that lifts the Rigidbody along the up vector while the state's
 * normalized time is between start and end, using a curve over that window scaled by speed.
 */
using UnityEngine;

public class DoJump : StateMachineBehaviour
{
    private float acc;
    public AnimationCurve curve;
    public float start;
    public float end;
    public Vector3 up;
    Rigidbody rig;
    public float speed;
    Vector3 startPos;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        acc = 0;
        if (rig == null)
            rig = animator.GetComponent<Rigidbody>();
        // The start position is recorded on entry, so each update sets an offset from it rather
        // than adding to the last frame.
        startPos = rig.position;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= start && stateInfo.normalizedTime <= end)
        {
            // Maps the window to 0..1: with start 0.2, end 0.6 and a normalized time of 0.4, acc
            // is 0.5.
            acc = (stateInfo.normalizedTime - start) / (end - start);
            rig.position = startPos + up * curve.Evaluate(acc) * speed;
        }
    }
}
