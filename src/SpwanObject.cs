/*
 * Shows one spawned object while the state's normalizedTime lies between start and end. The object
 * is created once under the child named followName and reused on later entries. It is hidden on
 * entry and exit, and once shown it stays visible past end until the state is left.
 */
using UnityEngine;
/// <summary>
/// 生成特效状态机 由Resources生成，仅在Play下适用,
/// 会依靠角色状态机的时间启动,死亡时有物体还会存在。建议区分动画
/// </summary>
public class SpwanObject : StateMachineBehaviour
{
    public GameObject obj;
    public float start = 0, end = 1;
    GameObject createObj;
    public string followName;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (createObj == null)
        {

            createObj = ResourceMgr.CreateObj(obj, Utility.FindChild<Transform>(animator.transform, followName), false);
        }
        createObj.SetActive(false);
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        createObj.SetActive(false);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= start && stateInfo.normalizedTime <= end)
        {
            createObj.SetActive(true);
        }
    }
}
