/*
 * Rotates the animated object about `axie` while the state's normalized time lies within `start`
 * to `end`. The step is `speed` degrees per second, optionally scaled by a curve sampled at the
 * progress through that window.
 */
using UnityEngine;

public class RotationSelfSmooth : StateMachineBehaviour {
    public Vector3 axie;
    public float start;
    public float end;
    public float speed;
    public bool useCurved;
    float sub;
    public AnimationCurve Curve;
    public float targetAngle;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Window length, cached on entry and used as the divisor for curve progress.
        sub = end - start;

    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Raw normalized time counts loops in its integer part, so on a looping state a window
        // inside 0–1 only matches during the first pass.
        if (stateInfo.normalizedTime >= start && stateInfo.normalizedTime <= end) {
            // Example: with start 0.2, end 0.6 and time 0.4, the curve is sampled at 0.5. A window
            // shorter than 0.01 divides by 1 instead.
            float x = useCurved ? speed * Time.deltaTime * Curve.Evaluate((Mathf.Clamp(stateInfo.normalizedTime, start, end) - start) / (Mathf.Abs(sub) < 0.01f ? 1f : sub)): speed * Time.deltaTime;
            animator.transform.Rotate(axie, x);

        }
    }


}
