/*
 * Animator state behaviour that turns the character toward its target on the horizontal plane at a
 * limited angular speed while normalized time is within start to end. OnStateEnter caches the
 * CharacterBattleCtrl and the window length. OnStateUpdate rotates by at most speed degrees per
 * second and can scale that by Curve. Frames with no target or no horizontal offset leave the
 * rotation unchanged.
 */
using UnityEngine;

public class AutoRotationSmooth : StateMachineBehaviour
{
    CharacterBattleCtrl cbc;
    public float start;
    public float end;
    public float speed;
    public bool useCurved;
    float sub;
    public AnimationCurve Curve;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cbc = animator.GetComponent<CharacterBattleCtrl>();
        sub = end - start;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= start && stateInfo.normalizedTime <= end && cbc.target != null)
        {
            var dir = Vector3.ProjectOnPlane(cbc.target.transform.position - cbc.transform.position, Vector3.up).normalized;
            // A target straight above, below, or at the same spot gives a zero direction that
            // LookRotation cannot use, so the frame is skipped.
            if (dir == Vector3.zero)
                return;

            var targetRotation = Quaternion.LookRotation(dir, Vector3.up);
            var curRotation = cbc.transform.rotation;
            var targetAngle = Quaternion.Angle(curRotation, targetRotation);
            // Curve is sampled at the clamped time minus start, divided by the window length, e.g. start 0.2,
            // end 0.6, time 0.4 gives (0.4 - 0.2) / 0.4 = 0.5. The result is degrees allowed this frame.
            var speed = useCurved ? this.speed * Time.deltaTime * Curve.Evaluate((Mathf.Clamp(stateInfo.normalizedTime, start, end) - start) / (Mathf.Abs(sub) < 0.01f ? 1 : sub)) : this.speed * Time.deltaTime;
            curRotation = Quaternion.RotateTowards(curRotation, targetRotation, speed);
            cbc.transform.rotation = curRotation;
        }
    }

}
