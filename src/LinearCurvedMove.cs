/*
 * Moves the animated character's rigidbody along a local direction while the state's normalized
 * time is between startDuration and endDuration. OnStateEnter prepares the body and the direction,
 * OnStateUpdate applies the move each frame, and OnStateExit restores the kinematic flag. The move
 * either steps every frame, scaled by the curve ac, or, when DoMove is set, starts a single
 * DOTween move. Each step also writes the new position into the character's lastPressPoint.
 */
using DG.Tweening;
using UnityEngine;

public class LinearCurvedMove : StateMachineBehaviour
{
    public AnimationCurve ac;
    public Rigidbody rig;

    public float speed;

    public float startDuration;
    public float endDuration;

    float subtime;

    public bool DoMove;

    bool moved;

    bool lastState;
    CharacterBattleCtrl cbc;

    public bool randomX;
    public bool randomZ;

    public bool ctrlCheck;
    public Vector3 dir = Vector3.forward;
    Vector3 moveDir;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        moved = false;
        // subtime is the length of the active window in normalized-time units, for example 0.6 -
        // 0.2 = 0.4.
        subtime = endDuration - startDuration;
        rig = animator.GetComponent<Rigidbody>();
        base.OnStateEnter(animator, stateInfo, layerIndex);
        // The kinematic flag is saved here so OnStateExit can put it back after physics movement
        // is forced on.
        lastState = rig.isKinematic;
        rig.isKinematic = false;
        cbc = rig.GetComponent<CharacterBattleCtrl>();
        moveDir = dir;
        if (ctrlCheck)
        {
            if (cbc.isPlayer.Value && !cbc.isCtrl.Value) //不是操控者就反向
            {
                moveDir = -dir;
            }
        }
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (stateInfo.normalizedTime >= startDuration && stateInfo.normalizedTime <= endDuration && !moved)
        {
            // While the character is being controlled, any running move tween is killed and no
            // movement is applied for this frame.
            if (cbc.isContrlling)
            {
                _tween?.Kill();
                return;
            }

            if (randomX)
            {
                moveDir.x = Random.Range(-dir.x, dir.x);
            }

            if (randomZ)
            {
                moveDir.z = Random.Range(-dir.z, dir.z);
            }

            if (!DoMove)
            {
                //在起始点到动作进度结束时间的区间上非线性移动到终点
                var i = (subtime - (stateInfo.normalizedTime - startDuration)) / subtime;
                // Projecting onto the ground plane and normalizing keeps the step horizontal, so
                // its length depends only on speed, the frame time and the curve value, not on the
                // length of dir.
                var p = rig.position + Vector3.ProjectOnPlane(rig.transform.TransformDirection(moveDir), (Vector3.up))
                    .normalized * speed * Time.deltaTime * ac.Evaluate(i);
                p = Utility.DoRigMove(rig, p);

                rig.MovePosition(p);
                cbc.lastPressPoint = p;
            }
            else
            {
                //一次性移动到终点
                moved = true;
                var p = rig.position + rig.transform.TransformDirection(moveDir) * speed;

                _tween = rig.DOMove(Utility.DoRigMove(rig, p), subtime * stateInfo.length).OnUpdate(() =>
                {
                    cbc.lastPressPoint = (rig.position);
                });
            }
        }
    }

    private Tween _tween;

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        rig.isKinematic = lastState;
    }
}
