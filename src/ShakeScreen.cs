/*
 * Shakes the main camera from an Animator state: on entering, on exiting, or once inside a window
 * of the state's normalized time. Every shake goes through DoShake. DoShake first finishes any
 * running shake, and each shake snaps the camera back to its local origin when it completes.
 */
using UnityEngine;
using DG;
using DG.Tweening;

public class ShakeScreen : StateMachineBehaviour
{

    public bool OnEnter;
    public bool OnExit;
    public bool OnUpdate;

    /// <summary>
    /// Window bounds in normalized state time, where 0 is the start of the state and 1 the end of
    /// its first play.
    /// </summary>
    public float start;
    public float end;

    public float duration;
    public float shakePower;
    public int num;
    /// <summary>
    /// Reset on every state entry, so the update path shakes at most once per entry.
    /// </summary>
    bool shaked;
    public bool loop;
    Tween shake;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        shaked = false;
        if (OnEnter)
        {
            DoShake();
        }
    }


    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnUpdate)
        {
            if (loop)
            {
                // For looping states only end is wrapped with % 1: with start 0.2 and end 0.5,
                // time 1.3 passes, but shaked still blocks a repeat within the same entry.
                if (stateInfo.normalizedTime >= start && stateInfo.normalizedTime % 1 <= end && !shaked)
                {
                    DoShake();
                    shaked = true;
                }
            }
            else
            {
                if (stateInfo.normalizedTime >= start && stateInfo.normalizedTime <= end && !shaked)
                {
                    DoShake();
                    shaked = true;
                }
            }
            
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnExit)
        {
            DoShake();
        }
    }

    public void DoShake()
    {
        if (shake != null)
        {
            // Completing the old tween runs its callback, which resets the camera before the new
            // shake starts.
            shake.Complete();
        }
        shake= Camera.main.transform.DOShakePosition(duration, shakePower, num).OnComplete(() =>
        {
            Camera.main.transform.localPosition = Vector3.zero;
        }).SetUpdate(true);
        
    }
}
