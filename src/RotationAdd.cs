/*
 * Turns the character 30 degrees about the up axis during an animator state, starting once
 * normalizedTime passes time.
 */
using SUIFW;
using UnityEngine;

public class RotationAdd : StateMachineBehaviour
{
    public float time;

    public float duration;
    private float acc;
    Quaternion wantRotation;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        acc = 0;
        // The goal is fixed on entry, so it stays 30 degrees from the entry heading.
        wantRotation =Quaternion.Euler(animator.transform.eulerAngles + Vector3.up * 30);
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (Application.isPlaying)
        {
            if (stateInfo.normalizedTime > time)
            {
                acc += Time.deltaTime;
                // Slerping from the current rotation with the growing fraction acc / duration
                // reaches the goal by duration seconds; duration 0.5 finishes after half a second.
                animator.transform.rotation = Quaternion.Slerp(animator.transform.rotation, wantRotation, acc / duration);
            }
        }
    }
}
