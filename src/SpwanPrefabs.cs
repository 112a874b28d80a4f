/*
 * Spawns obj once per entry into the state, when playback reaches startDuration, at localPos taken
 * in the animator's local space and facing its forward.
 */
using UnityEngine;


public class SpwanPrefabs : StateMachineBehaviour
{
    public GameObject obj;
    public float startDuration;
    public Vector3 localPos;

    private bool swpan;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        swpan = false;
    }

    public override void OnStateUpdate(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= startDuration && !swpan)
        {

            // At unit scale, localPos (0, 0, 1) spawns one unit ahead of the character.
            ResourceMgr.CreateObj(obj, animator.transform.TransformPoint(localPos), animator.transform.forward);
            swpan = true;
        }
    }
}
