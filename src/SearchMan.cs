/*
 * Drives the exploring character's NavMeshAgent movement, fishing, photon casting, digging and
 * position swaps, starting each by setting an animator parameter. The working flag, set from
 * animator states, blocks new actions while one plays. A once-per-second sphere check shows a hint
 * dialog near the head when something diggable is near and prop "489" is not owned.
 * StartExcavateProp makes nearby dig targets produce their items.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.AI;

public class SearchMan : MonoBehaviour
{
    private static readonly int Photon = Animator.StringToHash("CastPhoton");
    private static readonly int Excavate1 = Animator.StringToHash("Excavate");
    private static readonly int FishingState = Animator.StringToHash("FishingState");
    public NavMeshAgent agent;
    public Animator ani;
    public CapsuleCollider col;
    public float excavteEnergy = 0;
    public bool canSavePos = true;
    private Vector3 destation;

    public Vector3 Destation
    {
        get => destation;
        // Ignored while canSavePos is false; otherwise the point is stored and sent to the agent
        // as its new destination.
        set
        {
            if (!canSavePos) return;
            destation = value;
            agent.SetDestination(value);
        }
    }

    public bool working;
    private GameObject Dialog;

    // Use this for initialization
    public void Awake()
    {
        ani = GetComponent<Animator>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        if (agent == null)
        {
            agent = gameObject.AddComponent<NavMeshAgent>();
        }

        agent.speed = 6.6f;
        agent.acceleration = 40f;
        agent.angularSpeed = 1500f;
        agent.stoppingDistance = 0.5f;
        // Its center at half the height of 5 puts the capsule's bottom at the object's pivot.
        col = gameObject.AddComponent<CapsuleCollider>();
        col.height = 5;
        col.center = new Vector3(0, col.height / 2, 0);
        // The subscription is tied to this object through AddTo, so it stops when the character is
        // destroyed.
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(x =>
        {
            //搜索到物品出现Dialog
            var cols = Physics.OverlapSphere(transform.position, 3f);
            var is2 = false;
            foreach (var item in cols)
            {
                if (item.GetComponent<TrapTreasure>())
                {
                    // A trap whose ExcavateTime is used up is skipped; the first usable
                    // TrapTreasure or ExcavateTrigger in the result sets the hint and ends
                    // the scan.
                    if (item.GetComponent<TrapTreasure>().ExcavateTime <= 0) continue;
                    is2 = true;
                    break;
                }
                else if (item.GetComponent<ExcavateTrigger>())
                {
                    is2 = true;
                    break;
                }
            }
            if (is2 && !FacadeMgr.gameData.ContainProp("489", 1))
            {
                ShowDialog(Localization.Get(404087));
            }
        }).AddTo(this);
    }

    public void StartFishing()
    {
        if (working) return;
        ChangeRotationToMouse();
        ani.SetInteger(FishingState, 1);
    }

    private static void ChangeRotationToMouse()
    {
        // Rotates the player held by NormalSearchSystem, using the direction from its
        // AimTargetCtrl.
        var nmSys = MonoSingleton<NormalSearchSystem>.Instance;
        var aimCtrl = nmSys.GetCtrl<AimTargetCtrl>();
        nmSys.player.ChangeRotation(aimCtrl.GetDir());
    }


    public void ReturnIdle()
    {
        ani.SetInteger(FishingState, 0);
    }

    public void ShowDialog(string message)
    {
        // A dialog still on screen makes new calls return at once, so the per-second check never
        // stacks them.
        if (Dialog != null) return;
        Dialog = ResourceMgr.CreateUIPrefab("DialogSystem/Dialog", FacadeMgr.uiMgr.DialogCanvas, false);
        Transform target = null;
        if (target == null)
        {
            target = Utility.FindChild<Transform>(transform, "Head");
        }

        Dialog.AddComponent<UIFollow>().SetTarget(target);
        var text = Utility.FindChild<Text>(Dialog.transform, "Message");
        text.text = "";
        Dialog.transform.localScale = Vector3.zero;
        // Grows for 1 second, types the text over 0.5, holds 3 and shrinks over 1, so each dialog
        // lasts 5.5 seconds before it is destroyed and another can appear.
        var s = DOTween.Sequence();
        s.Append(Dialog.transform.DOScale(1f, 1f));
        s.Append(text.DOText(message, 0.5f));
        s.AppendInterval(3f);
        s.Append(Dialog.transform.DOScale(0f, 1f));
        s.AppendCallback(() => { Object.Destroy(Dialog); });
        s.Play();
    }

    public void ChangeRotation(Vector3 dir)
    {
        transform.rotation = Quaternion.LookRotation(dir);
    }

    //释放光子
    public void CastPhoton()
    {
        if (working) return;
        ChangeRotationToMouse();
        ani.SetTrigger(Photon);
    }

    //挖宝
    public void Excavate()
    {
        if (working) return;
        excavteEnergy = 0;
        ChangeRotationToMouse();
        ani.SetTrigger(Excavate1);
    }

    //动作片段创建挖宝拿道具
    public void StartExcavateProp()
    {
        // Reach is 1.5 units and skips the CantWatch layer, half the 3-unit radius of the hint
        // check, so a hint can appear where digging finds nothing.
        var cols = Physics.OverlapSphere(transform.position, 1.5f, ~(1 << LayerMask.NameToLayer("CantWatch")));
        foreach (var item in cols)
        {
            var t = item.GetComponent<ExcavateTrigger>();
            if (t != null)
            {
                t.CreateProp();
            }

            var t2 = item.GetComponent<TrapTreasure>();
            if (t2 != null)
            {
                t2.CreateDrop();
            }
        }
    }

    //和镜子交换位置
    public void SwapCharacterPos(Transform otherTarget)
    {
        if (otherTarget == null) return;
        var temp = transform.position;
        transform.position = otherTarget.position;
        // Warp moves the agent's own simulated position too; without it the agent would keep its
        // old spot and pull the character back.
        agent.Warp(otherTarget.position);
        otherTarget.transform.position = temp;
	    SoundManager.CreateSound("GodSkill/guangzitransport", 1f, 1f, 0, false, false, GameSoundType.SE);
    }

    //释放传送技能
    public void TransportPos(Transform otherTarget)
    {
        if (otherTarget == null) return;
        transform.position = otherTarget.position;
        agent.Warp(otherTarget.position);
	    SoundManager.CreateSound("GodSkill/guangzitransport", 1f, 1f, 0, false, false, GameSoundType.SE);
    }

    //无法钓鱼状态
    public void CantFish()
    {
        // Plays the CantFish state directly and clears FishingState the same way ReturnIdle does.
        ani.Play("CantFish");
        ani.SetInteger(FishingState, 0);
    }
}
