/*
 * Behavior Designer task nodes for a battle character's AI. Conditional tasks read the
 * CharacterBattleCtrl on the same object, colliders found by sphere overlaps, or shared SimBattle
 * state, and return Success or Failure. Action tasks write back into that controller, mainly its
 * target through SetTarget, its fireSkills list, or its escape fields. Some conditionals also set
 * a target as a side effect when a flag is on, so a later action in the tree can act on it. Tasks
 * that cache the controller in OnAwake or OnStart expect the object to carry one, and
 * UtilityCmpare supplies the comparison behind every RangeCompare field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Action = BehaviorDesigner.Runtime.Tasks.Action;

/// <summary>
/// Succeeds only while the controller is in MoveToPoint mode and
/// GetDistanceByMovePos(lastPressPoint) is at least 0.5; a distance of 0.4, or any other behaviour
/// type, gives Failure.
/// </summary>
public class 之前是否操作移动点 : Conditional
{
    CharacterBattleCtrl cbc;
    

    public override void OnStart()
    {
        base.OnStart();
        // Fetched on every OnStart, so each restart of the task looks the controller up again.
        cbc = gameObject.GetComponent<CharacterBattleCtrl>(); 
    }

    public override TaskStatus OnUpdate()
    {
        if(cbc.behaviourType == PlayerBehaviourType.MoveToPoint)
        {
            if(cbc.GetDistanceByMovePos(cbc.lastPressPoint) >= 0.5f)
            {
                return TaskStatus.Success;
            }
        }
        return TaskStatus.Failure;
    }
}


/// <summary>
/// 判断指定距离内有几个低于指定血量百分比的对象
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 判断周边有多个目标生命值低 : Conditional
{
    public float 判断半径;
    public int 判断数量;
    /// <summary>
    /// Threshold that each nearby DeathRate is compared against through 血量百分比判断; it defaults to 0.
    /// </summary>
    public float 频死百分比判断 = 0f;
    public RangeCompare 血量百分比判断;
    public RangeCompare 数量判断;
    public CharacterBattleCtrl myCbc;
    public bool 设置目标;


    public override void OnAwake()
    {
        base.OnAwake();
        myCbc = GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        // The query passes the task's own layer, so the candidates are objects on the same layer
        // as this character.
        Collider[] cbList = Extension.SphereCastByLayer(transform.position, 判断半径, gameObject.layer);
        List<CharacterBattleCtrl> cbcList = new List<CharacterBattleCtrl>();
        for (int i = 0; i < cbList.Length; i++)
        {
            // Colliders resolve to the CharacterBattleCtrl on themselves or a parent. Each hit
            // collider is handled separately, so the list gets one entry per matching collider.
            var cbc = cbList[i].GetComponentInParent<CharacterBattleCtrl>();

            if (cbc == null)
                continue;
            if (cbc.isDead)
                continue;
            if (cbc == myCbc)
                continue;
            // For example, with LessAndEqual and 频死百分比判断 of 0.3, a character whose DeathRate is
            // 0.25 is kept and one at 0.4 is skipped.
            if (UtilityCmpare.CompareValue(血量百分比判断,(float)cbc.DeathRate,频死百分比判断))
            {
                cbcList.Add(cbc);
            }
        }
        // The random target is set before the count check, so the target can change even when the
        // task then returns Failure.
        if(设置目标 && cbcList.Count > 0)
        {
            GetComponent<CharacterBattleCtrl>().SetTarget(cbcList[Utility.RollIndex(0, cbcList.Count)].gameObject);
        }
        // With GreaterAndEqual and 判断数量 of 2, three matches give Success and one match gives
        // Failure.
        if(!UtilityCmpare.CompareValue(数量判断,cbcList.Count,判断数量))
        {
            return TaskStatus.Failure;
        }
        return TaskStatus.Success;
    }
}

public class 判断是否有Debuff队友 : Conditional
{
    public CharacterBattleCtrl myCbc;

    public override void OnAwake()
    {
        base.OnAwake();
        myCbc = GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        // Reads the SimBattle singleton's players list directly, with no distance or layer filter;
        // null and dead entries are skipped.
        List<CharacterBattleCtrl> battleTrans = MonoSingleton<SimBattle>.Instance.players;
        List<CharacterBattleCtrl> cbcList = new List<CharacterBattleCtrl>();
        for (int i = 0; i < battleTrans.Count; i++)
        {
            var cbc = battleTrans[i];
            if (cbc == null)
                continue;
            if (cbc.isDead)
                continue;
            if(cbc.GetDebuff().Count > 0)
            {
                cbcList.Add(cbc);
            }
        }
        // Success means at least one living player has a non-empty GetDebuff() list.
        if(cbcList.Count == 0)
        {
            return TaskStatus.Failure;
        }
        return TaskStatus.Success;
    }
}

public class 判断没有此BUFF的队友 : Conditional
{
    public CharacterBattleCtrl myCbc;
    public string buff;

    public override void OnAwake()
    {
        base.OnAwake();
        myCbc = GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        // The scan runs only when the controller's ContainSkill(buff) is true. Otherwise the task
        // fails without searching.
        if(myCbc.ContainSkill(buff))
        {
            var cbcList = myCbc.FindFriendsNoContainBuff(buff);
            if(cbcList.Count > 0)
            {
                // A random friend among those lacking the buff becomes the target, and the task
                // then succeeds.
                var cbc = cbcList[Utility.RollIndex(0, cbcList.Count)];
                myCbc.SetTarget(cbc.gameObject);
                return TaskStatus.Success;
            }
        }
        return TaskStatus.Failure;
    }
}

/// <summary>
/// 判断半径内是否有敌人且满足判断条件(小于等于数量或大于等于数量)
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 周边是否有敌人 : Conditional
{
    public float 检测人物距离;
    public int 数量;
    public RangeCompare 判断;
    public bool 设置目标;
    public bool 是不是boss;

    CharacterBattleCtrl cbc;
    public override void OnStart()
    {
        base.OnStart();
        cbc = GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        // The layer switch treats 31 and 30 as opposing sides: a character on 31 searches 30, and
        // every other layer searches 31.
        var layer = 31;
        if (gameObject.layer == 31)
            layer = 30;

        Collider[] cbs = Physics.OverlapSphere(transform.position, 检测人物距离, 1 << layer);

        int cbNum = 0;

        GameObject obj = null;

        // Every overlapping collider is counted, with no dedup by character and no dead check, and
        // obj ends up holding the last collider's object.
        for (int i = 0; i < cbs.Length; i++)
        {
            obj = cbs[i].gameObject;

            if (obj)
                cbNum++;
        }

        // The count is checked before the boss filter, so the boss flag can only narrow the
        // result.
        bool result = UtilityCmpare.CompareValue(判断, cbNum, 数量);

        if (是不是boss)
        {
            bool isBossPass = false;
            // A boss must have its CharacterBattleCtrl on the collider's own object. If several
            // bosses are found, obj becomes the last one.
            for (int i = 0;i < cbs.Length;i++)
            {
                 var c = cbs[i].GetComponent<CharacterBattleCtrl>();
                if(c != null && c.isBoss)
                {
                    obj = cbs[i].gameObject;
                    isBossPass = true;
                }
            }
            result &= isBossPass;
        }

        // The target is set whenever something was found, even if the comparison failed.
        if(obj !=null && 设置目标 && cbc != null)
        {
            cbc.SetTarget(obj);
        }

        // The cbNum check means an empty area always fails. For example, LessAndEqual with 数量 0
        // and no enemies passes the comparison but still returns Failure.
        if (!result || cbNum <= 0)
        {
            return TaskStatus.Failure;
        }
        else
        {
            return TaskStatus.Success;
        }
    }
}

/// <summary>
/// Both overloads read the comparison as totalNum versus num, for example Less returns totalNum
/// &lt; num, and an enum value not listed returns false.
/// </summary>
internal class UtilityCmpare
{
    public static bool CompareValue(RangeCompare compare, int totalNum, int num)
    {
        switch (compare)
        {
            case RangeCompare.Equal:
                return totalNum == num;
            case RangeCompare.Less:
                return totalNum < num;
            case RangeCompare.LessAndEqual:
                return totalNum <= num;
            case RangeCompare.Greater:
                return totalNum > num;
            case RangeCompare.GreaterAndEqual:
                return totalNum >= num;
        }
        return false;
    }

    /// <summary>
    /// Equal on floats is exact, so DeathRate must match the threshold bit for bit to pass.
    /// </summary>
    public static bool CompareValue(RangeCompare compare, float totalNum, float num)
    {
        switch (compare)
        {
            case RangeCompare.Equal:
                return totalNum == num;
            case RangeCompare.Less:
                return totalNum < num;
            case RangeCompare.LessAndEqual:
                return totalNum <= num;
            case RangeCompare.Greater:
                return totalNum > num;
            case RangeCompare.GreaterAndEqual:
                return totalNum >= num;
        }
        return false;
    }
}

public class 当前剩余敌人条件 : Conditional
{
    public float 判断半径;
    public int 判断数量;
    public CharacterBattleCtrl myCbc;

    public override void OnAwake()
    {
        base.OnAwake();
        myCbc = GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        // Only 30 and 31 are swapped. On any other layer the search uses the task's own layer, the
        // opposing-layer filter below then rejects everything, and the task fails.
        var otherLayer = gameObject.layer;

        //判断对立阵营
        if (otherLayer == 31)
            otherLayer = 30;
        else if (otherLayer == 30)
            otherLayer = 31;

        Collider[] cbList = Extension.SphereCastByLayer(transform.position, 判断半径, otherLayer);
        List<CharacterBattleCtrl> cbcList = new List<CharacterBattleCtrl>();
        for (int i = 0; i < cbList.Length; i++)
        {
            var cbc = cbList[i].GetComponentInParent<CharacterBattleCtrl>();

            if (cbc == null)
                continue;
            if (cbc.isDead)
                continue;
            if (cbc == myCbc)
                continue;
            //添加对立阵营的
            if (cbc.gameObject.layer != myCbc.gameObject.layer)
            {
                cbcList.Add(cbc);
            }
        }

        int carryCount = 0;

        // Counts found opposing characters whose job is 游侠 or 法师.
        foreach (var cbc in cbcList)
        {
            if (cbc.charData.battleInfo.job == GameTypes.JobType.游侠 || cbc.charData.battleInfo.job == GameTypes.JobType.法师){
                carryCount += 1;
            }
        }

        // Fails when every found opponent has one of those two jobs, and also when none were found
        // (0 equals 0); succeeds if at least one has another job.
        if (carryCount == cbcList.Count)
        {
            return TaskStatus.Failure;
        }
        else
        {
            return TaskStatus.Success;
        }
    }
}


[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/执行行为")]
public class 执行指定一个类型的技能 : Action
{
    CharacterBattleCtrl cbc;
    public AISkillTag skillTag;
    public bool DebugFlag;
    bool flag = false;

    /// <summary>
    /// The lookup runs in OnStart, so each time the task starts it can append the first matching
    /// skill to fireSkills again.
    /// </summary>
    public override void OnStart()
    {
        cbc = Owner.GetComponent<CharacterBattleCtrl>();
        

        var skills = cbc.GetSkillByType(skillTag);

        if (DebugFlag)
            GameConsole.Log(string.Format("pass tag {0} {1}", skillTag.ToString(), skills.Count));

        // OnUpdate only reports whether a skill with this tag existed when the task started.
        flag = skills.Count == 0 ? false : true;

        if (flag)
            cbc.fireSkills.Add(skills[0]);
    }

    public override TaskStatus OnUpdate()
    {
        if (!flag)
            return TaskStatus.Failure;
        else
        {
            return TaskStatus.Success;
        }
    }
}

/// <summary>
/// 是否需要脱离
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/行为")]
public class 执行脱离逻辑 : Action
{
    CharacterBattleCtrl cbc;
    public float 脱离最小时间;
    public float 脱离最大时间;
        
    public override void OnAwake()
    {
        base.OnAwake();
        cbc = GetComponent<CharacterBattleCtrl>();
    }

    /// <summary>
    /// Arms an escape: Eascaping is set true, EascpedAcc is reset to 0, and EascingTime is rolled
    /// from the two configured bounds. It always succeeds, and 是否在逃离 reads the same flag.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
        Debug.Log(cbc.Eascaping + " " + cbc.EascpedAcc + " " + cbc.EascingTime);        
        cbc.Eascaping = true;
        cbc.EascpedAcc = 0;
        cbc.EascingTime = Utility.RollRound(脱离最小时间, 脱离最大时间);
        return TaskStatus.Success;
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/执行行为")]
public class 执行设置附近目标 : Action
{
    CharacterBattleCtrl cbc;
    public string skillGroupName;
    public override void OnStart()
    {
        base.OnStart();
        cbc = GetComponent<CharacterBattleCtrl>();
    }
    public override TaskStatus OnUpdate()
    {
        //如果有技能组但是目标距离过远走过去再放
        if (cbc.fireSkills.Count > 0 && cbc.fireSkills[0].config.Name.Equals(skillGroupName))
        {
            // Acts only when the first queued skill is the named skill group. The target is
            // refreshed from SeekTarget NearEnemy if it is empty or sits on the character's own
            // layer, such as an ally chosen by a healing check.
            if (cbc.target == null)
            {
                cbc.SetTarget(TragetFinder.SeekTarget(FindMode.NearEnemy, cbc.gameObject, SkillGroupConfig.GetConfig(skillGroupName)));
            }
            else
            {
                if (cbc.target.layer == cbc.gameObject.layer)
                    cbc.SetTarget(TragetFinder.SeekTarget(FindMode.NearEnemy, cbc.gameObject, SkillGroupConfig.GetConfig(skillGroupName)));
            }

            
            // Returns Success once the group matches, whether or not SeekTarget found anyone.
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}

public class 敌人是否被控制 : MonoBehaviour
{
    void Start()
    {
       
    }

    void Update()
    {
    }
}

/// <summary>
/// 检测是否没技能可放，如果没有，返回成功，会强制使用默认攻击
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 无技能可释放 : Conditional
{
    public bool 取反;

    private CharacterBattleCtrl cb;

    public override void OnAwake()
    {
        base.OnAwake();
        cb = GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        // With 取反 false, Success means OnlyNormalAttack() is true; 取反 swaps both outcomes.
        var isRet = 取反;


        if (isRet)
        {
            return cb.OnlyNormalAttack() ? TaskStatus.Failure : TaskStatus.Success;
        }
        else
        {
            return cb.OnlyNormalAttack() ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}

public class 是否在逃离 : Conditional
{
    public bool 取反;

    public override TaskStatus OnUpdate()
    {
        var isRet = 取反;


        if (isRet)
        {
            // The controller is fetched on every update instead of being cached.
            return GetComponent<CharacterBattleCtrl>().Eascaping ? TaskStatus.Failure : TaskStatus.Success;
        }
        else
        {
            return GetComponent<CharacterBattleCtrl>().Eascaping ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}

/// <summary>
/// 是否开始战斗
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 是否开始战斗 : Conditional
{
    public override TaskStatus OnUpdate()
    {
        // Returning Running holds this branch of the tree until SimBattle.StartBattle turns true.
        if (!SimBattle.StartBattle)
        {
            return TaskStatus.Running;
        }
        return TaskStatus.Success;
    }
}

/// <summary>
/// 是否战斗已经结束
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 是否战斗结束 : Conditional
{
    public override TaskStatus OnUpdate()
    {
        // Success means the battle is still going; Failure once gameIsFinish is set.
        if (MonoSingleton<SimBattle>.Instance.gameIsFinish)
        {
            return TaskStatus.Failure;
        }
        return TaskStatus.Success;
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 是否被玩家控制 : Conditional
{
    CharacterBattleCtrl cbc;
    public override void OnStart()
    {
        cbc = Owner.GetComponent<CharacterBattleCtrl>();
    }
    public override TaskStatus OnUpdate()
    {
        // Success when the controller's isContrlling flag is false.
        if (!cbc.isContrlling)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 是否附近有强力敌人攻击 : Conditional
{
    public float 检测人物距离;
    public float 检测飞行物;
    public bool 设置目标;

    public override TaskStatus OnUpdate()
    {
        // Same 31/30 opposing-layer choice as the enemy checks above.
        var layer = 31;
        if (gameObject.layer == 31)
            layer = 30;

        Collider[] cbs = Physics.OverlapSphere(transform.position,检测人物距离, 1 << layer);
        // The first opponent in range that is attacking and targeting this object ends the search,
        // and with 设置目标 it becomes the target.
        foreach (Collider c in cbs)
        {
            CharacterBattleCtrl cbc = c.GetComponent<CharacterBattleCtrl>();
            if (cbc && cbc.target == gameObject && cbc.Attacking)
            {
                if (设置目标)
                {
                    GetComponent<CharacterBattleCtrl>().SetTarget(cbc.gameObject);
                }
                return TaskStatus.Success;
            }
        }

        // Projectiles are found with no layer mask and a separate radius. They count only if their
        // HitDetect info carries the opposing layer and their ProjectileMover targets this object.
        // This pass never sets a target.
        Collider[] bullets = Physics.OverlapSphere(transform.position, 检测飞行物);
        foreach (var b in bullets)
        {
            HitDetect hd = b.GetComponent<HitDetect>();
            if (hd && hd.bi != null && hd.bi.Layer == layer)
            {
                ProjectileMover pm = b.GetComponent<ProjectileMover>();
                if (pm && pm.target != null && pm.target == gameObject)
                {
                    return TaskStatus.Success;
                }
            }
        }

        return TaskStatus.Failure;
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 有没有攻击目标 : Conditional
{
    public CharacterBattleCtrl cbc;

    /// <summary>
    /// 是否有攻击目标
    /// </summary>
    public bool hasTarget;

    public override void OnStart()
    {
        cbc = Owner.GetComponent<CharacterBattleCtrl>();       
    }

    /// <summary>
    /// hasTarget picks which state passes: true needs a non-null target, false needs none.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
        //有攻击目标
        if (hasTarget)
            return cbc.target != null ? TaskStatus.Success : TaskStatus.Failure;
        else
        //没有攻击目标
            return cbc.target == null ? TaskStatus.Success : TaskStatus.Failure;
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 检测附近可攻击对象 : Action
{
    public float 检测距离;
    public CharacterBattleCtrl cbc;
    public override void OnStart()
    {
        cbc = Owner.GetComponent<CharacterBattleCtrl>();
    }
    public override TaskStatus OnUpdate()
    {
        // SeekTarget is called with a null config. A result beyond 检测距离 is dropped, so with 检测距离 5
        // an enemy at 7 clears the target and the task fails.
        var enemy = TragetFinder.SeekTarget(FindMode.NearEnemy, cbc.gameObject, null);
        if (enemy != null && Vector3.Distance(enemy.transform.position, cbc.transform.position) > 检测距离)
            enemy = null;
        // SetTarget runs even with null, so a failed search also clears any previous target.
        cbc.SetTarget(enemy);
        if (enemy != null)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 检测附近有飞行物 : Conditional
{
    public float 检测飞行物;

    public override TaskStatus OnUpdate()
    {
        // Same opposing-layer projectile test as the second pass of 是否附近有强力敌人攻击, without the
        // character scan.
        var layer = 31;
        if (gameObject.layer == 31)
            layer = 30;
        Collider[] bullets = Physics.OverlapSphere(transform.position, 检测飞行物);
        foreach (var b in bullets)
        {
            HitDetect hd = b.GetComponent<HitDetect>();


            if (hd && hd.bi != null && hd.bi.Layer == layer)
            {
                ProjectileMover pm = b.GetComponent<ProjectileMover>();
                if (pm != null && pm.target != null && pm.target == gameObject)
                {
                    return TaskStatus.Success;
                }
            }
        }

        return TaskStatus.Failure;
    }
}

/// <summary>
/// 生命值百分比判断
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 生命值百分比判断 : Conditional
{
    public float 百分比;

    public RangeCompare 判断;

    public override TaskStatus OnUpdate()
    {
        CharacterBattleCtrl cbc = gameObject.GetComponent<CharacterBattleCtrl>();
        // Compares the object's own DeathRate against 百分比 with the chosen RangeCompare.
        if(UtilityCmpare.CompareValue(判断, (float)cbc.DeathRate, 百分比)){
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}

public class 继续移动到指定地点 : Action
{
    CharacterBattleCtrl cbc;

    public override void OnStart()
    {
        base.OnStart();
        cbc = gameObject.GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        // Returns Success at once without reading or moving the controller.
        return TaskStatus.Success;
    }
}

/// <summary>
/// 自身是不是正被集火
/// </summary>
public class 自身是不是正被集火 : Conditional
{
    public bool isTarget;
    public override TaskStatus OnUpdate()
    {
        
        // Compares the character with the most hatred in SimBattle against the owner. If there is
        // none, go is null, so isTarget false succeeds and isTarget true fails.
        var hatedCbc = SimBattle.GetMaxHartedCharacter();
        var go = hatedCbc != null ? hatedCbc.gameObject : null;

        if (isTarget)
        {
            if (go == Owner.gameObject)
                return TaskStatus.Success;
            else
                return TaskStatus.Failure;
        }
        else
        {
            if (go != Owner.gameObject)
                return TaskStatus.Success;
            else
                return TaskStatus.Failure;
        }
    }
}

/// <summary>
/// 是不是集火目标
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 自身是否是集火对象 : Conditional
{
    public bool isTarget;
    public override TaskStatus OnUpdate()
    {
        // The hatred target comes from TragetFinder in Hatred mode from the owner's point of view,
        // instead of from SimBattle's global maximum.
        var target = TragetFinder.SeekTarget(FindMode.Hatred, Owner.gameObject, null);
        if (isTarget)
        {
            if (target == Owner.gameObject)
                return TaskStatus.Success;
            else
                return TaskStatus.Failure;
        }
        else
        {
            if (target != Owner.gameObject)
                return TaskStatus.Success;
            else
                return TaskStatus.Failure;
        }        
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 被控制了 : Conditional
{
    CharacterBattleCtrl cbc;
    public bool 取反;
    public override void OnAwake()
    {
        base.OnAwake();
        cbc = gameObject.GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        //取反 true 不检查被控制状态
        bool isContrl = !取反 && cbc.isContrlling;
        // Unlike the other 取反 fields, this one does not swap the outcomes; when it is true the
        // task always fails.
        if (isContrl)
            Debug.Log(Localization.Get(90487) + isContrl);
        //不被控制了
        if (!isContrl)
            return TaskStatus.Failure;
        return TaskStatus.Success;
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/检测")]
public class 角色是否正在释放技能 : Conditional
{
    public bool 取反;
    CharacterBattleCtrl cbc;

    public override void OnAwake()
    {
        cbc = GetComponent<CharacterBattleCtrl>();
        base.OnAwake();
    }
    public override TaskStatus OnUpdate()
    {
        // The result comes from whether animator layer 0 is currently in the state named Seek.
        if (取反)
        {
            if (!cbc.ani.GetCurrentAnimatorStateInfo(0).IsName("Seek"))
                return TaskStatus.Failure;
            else
                return TaskStatus.Success;
        }
        else
        {
            if (cbc.ani.GetCurrentAnimatorStateInfo(0).IsName("Seek"))
                return TaskStatus.Success;
            else
                return TaskStatus.Failure;
        }
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/行为")]
public class 设置自己为目标 : Action
{
    public override TaskStatus OnUpdate()
    {
        // Makes the character its own target and always succeeds.
        GetComponent<CharacterBattleCtrl>().SetTarget(gameObject);
        return TaskStatus.Success;
    }
}

[BehaviorDesigner.Runtime.Tasks.TaskCategory("LORSARIO/行为")]
public class 附近生命值最低队友 : Action
{
    public float 判断半径;
    public float 频死百分比判断 = 0f;
    public RangeCompare 判断;
    public bool 根据仇恨重新排序;
    public CharacterBattleCtrl myCbc;


    public override void OnAwake()
    {
        base.OnAwake();
        myCbc = GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        // Same-layer search as 判断周边有多个目标生命值低, but this character is not excluded, so it can pick
        // itself.
        Collider[] cbList = Extension.SphereCastByLayer(transform.position, 判断半径, gameObject.layer);
        List<CharacterBattleCtrl> cbcList = new List<CharacterBattleCtrl>();
        for (int i = 0; i < cbList.Length; i++)
        {
            var cbc = cbList[i].GetComponentInParent<CharacterBattleCtrl>();

            if (cbc == null)
                continue;
            
            // Living characters whose DeathRate passes the 判断 comparison against 频死百分比判断 are kept.
            if (UtilityCmpare.CompareValue(
                判断, 
                (float)cbc.DeathRate,
                频死百分比判断) && !cbc.isDead)
            {
                cbcList.Add(cbc);
            }
        }
        // With reordering on, the character holding the most hatred wins if it passed the filter,
        // ahead of the DeathRate order.
        if(根据仇恨重新排序)
        {
            var maxHatredCbc = SimBattle.GetMaxHartedCharacter();
            if (maxHatredCbc != null && cbcList.Contains(maxHatredCbc))
            {
                myCbc.SetTarget(maxHatredCbc.gameObject);
                return TaskStatus.Success;
            }
        }
        if (cbcList.Count != 0)
        {
            // Otherwise the lowest DeathRate wins: among entries at 0.2 and 0.6, the 0.2 one
            // becomes the target.
            myCbc.SetTarget(cbcList.OrderBy(x => x.DeathRate).First().gameObject);
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
