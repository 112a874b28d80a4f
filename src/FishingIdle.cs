/*
 * Animator state behaviour for the search character's movement state. While the state is active,
 * SearchMan may save its position. Each frame, Blend is set to the agent's current speed as a
 * fraction of its configured speed.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class FishingIdle : StateMachineBehaviour
{
    [FormerlySerializedAs("fishMan")]
    public SearchMan searchMan;
    private static readonly int Blend = Animator.StringToHash("Blend");

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (searchMan == null)
        {
            searchMan = animator.GetComponent<SearchMan>();
        }


        searchMan.canSavePos = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // For example, a velocity of magnitude 1.5 with an agent speed of 3 gives Blend 0.5.
        searchMan.ani.SetFloat(Blend,searchMan.agent.velocity.magnitude/searchMan.agent.speed);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        searchMan.canSavePos = false;
    }
}
