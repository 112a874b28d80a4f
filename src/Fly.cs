/*
 * Animator state behaviour that pushes a CharacterBattleCtrl during a window of the state's
 * normalized time. The character is marked as flying from state enter to state exit. Inside
 * [start, end], each frame applies power times deltaTime along direction in the character's local
 * axes.
 */
using UnityEngine;

public class Fly : StateMachineBehaviour
{
    public float power;
    public float start;
    public float end = 1f;
    private CharacterBattleCtrl cbc;
    public Vector3 direction;
    public ForceMode ForceMode;
    public bool useCurve;
    public AnimationCurve Curve;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cbc = animator.GetComponent<CharacterBattleCtrl>();
        if (cbc != null)
        {
            cbc.isFlying = true;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (stateInfo.normalizedTime >= start && stateInfo.normalizedTime <= end && cbc != null)
        {
            // With useCurve on, power is scaled by 1 plus the curve value. For example, power 100
            // with a curve value of 0.5 pushes 150 times deltaTime. Normalized time counts loops,
            // so with end at or below 1 only the first loop pushes.
            float curvePower = useCurve ? 1 + Curve.Evaluate(Mathf.Clamp(stateInfo.normalizedTime,start,end)) : 1;
            float currentPower = power * curvePower;
 
            Vector3 vel = animator.transform.TransformDirection(direction) * (currentPower * Time.deltaTime);
            cbc.AddForce(vel, ForceMode);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (cbc != null)
        {
            cbc.isFlying = false;
        }
    }
}
