/*
 * Runs one battle character (player party member, NPC or enemy) on a Unity object, from setup
 * through skills, damage, buffs and death. Init builds its stats, the reactive HP/AP/shield
 * values, HUD bindings, skill timers and message handlers, and OnStartBattle then opens the
 * startBattle gate that Update, the skill intervals and gravity wait on. Skill choice
 * (FiltedSkills, CanAtack, GetSkillByType) fills fireSkills, and DoTargetAttack or
 * DoAnimatinoLogical hand one skill to DoAttackAction and ActiveSkill, which play the animation,
 * spend AP and start the cooldown. Incoming hits come through BeHit, which resolves buffs into
 * mybuffs, and through ChangeHp and CostLogical, which apply reductions, shields and heals to Hp;
 * the Hp subscription calls Dead at zero. Buffs are ticked every frame by one shared interval, and
 * other systems reach the character through FacadeMgr messages, reflection field access and shared
 * SimBattle state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using HutongGames.PlayMaker;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Init fetches the Rigidbody, CapsuleCollider and Animator with GetComponent and the rest of the
/// class uses them without null checks, so the required-component attributes keep them present;
/// HitEffect is played at the end of CostLogical whenever a hit tip is shown.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(HitEffect))]
public class CharacterBattleCtrl : TargetObjCtrl, IBeHit, IFreezen, ITimeScale, IPointerClickHandler
{
    /// <summary>
    /// Status ids compared with SkillConfig.SkillModelId in ResistSpecialStatus; each id selects
    /// which resistance stat (POISON, PARALYSIS, FREEZE, STONE, SILENCE, FRAILTY, DEATH or BLEED)
    /// is rolled for the target.
    /// </summary>
    private readonly string POISIOND = "POISION";
    private readonly string PARALYSISD = "PARALYSIS";
    private readonly string FREEZED = "FREEZE";
    private readonly string STONED = "STONE";
    private readonly string SILENCED = "SILENCE";
    private readonly string FRAILTYD = "FRAILTY";
    private readonly string DEATHD = "DEATH";
    private readonly string BLEEDD = "BLEED";
    /// <summary>
    /// Prop ids of worn weapons, cleared and rebuilt by ResetAllAttribute from editor test data or
    /// from the saved props; HasWeapon searches this list.
    /// </summary>
    public List<string> WearedEquips = new List<string>();
    /// <summary>
    /// Seconds since the last speech bubble; starting at 3 lets the first queued message show on
    /// the next Update, and each later one waits another 3 seconds.
    /// </summary>
    private float diaacc = 3;
    public PlayerBehaviourType behaviourType;
    public bool dirUseMonsterConfig;
    public int monsterId;
    public bool isSelected;
    public GameObject SelectCircle;

    /// <summary>
    /// Save keys of the worn weapons, filled next to WearedEquips in ResetAllAttribute and resolved
    /// again through FacadeMgr.gameData.GetEquip when UpGrateEquipWeapon hands out experience.
    /// </summary>
    private List<long> equips = new List<long>();
    public bool isNpc;
    public bool isFlying;
    /// <summary>
    /// Number of active control effects; any value above zero makes isContrlling true, which blocks
    /// DoNav while alive, CanAtack, CanAttackByBt and both no-control trigger types in the attack
    /// methods.
    /// </summary>
    public int Controlling = 0;
    public int index;
    /// <summary>
    /// Escape flag read by Update: while a behavior tree exists it is cleared once EascpedAcc
    /// reaches EascingTime or the character is within 1 unit of lastPressPoint.
    /// </summary>
    public bool Eascaping;

    /// <summary>
    /// When set, ChangeHp splits large incoming hits between this character and its living allies
    /// instead of taking them alone.
    /// </summary>
    public bool isSoulChain;

    /// <summary>
    /// Pending speech bubbles: the Show...Dialog methods only enqueue, and Update dequeues one
    /// message at most every 3 seconds, so bubbles never replace each other faster than that.
    /// </summary>
    private readonly Queue<string> dialogMessage = new Queue<string>();

    /// <summary>
    /// True for the character the player is steering directly; created first in Init because input
    /// handling, screen effects, tip scaling, battle-line visibility and auto battle all read it.
    /// </summary>
    public ReactiveProperty<bool> isCtrl;

    /// <summary>
    /// Fixed in Init from the camp passed in; it selects save-backed HP/AP, level and experience
    /// handling, HUD content, and whether SimBattle.players or SimBattle.enemys counts as friends.
    /// </summary>
    public ReactiveProperty<bool> isPlayer;
    public bool isBoss;

    public bool immuneDisruption;

    /// <summary>
    /// Behaviour configs that carry a Lua specialSkill, collected in CreateBehaviourSkill and later
    /// run by BehaviourActionType at battle start, on normal attacks, on skill casts, on revival
    /// and on exit.
    /// </summary>
    private readonly List<BehaviourConfig> behaviourSkills = new List<BehaviourConfig>();
    /// <summary>
    /// Interval subscriptions made by AddTimerToPlayerUntilDead; DisposeAllOnDeadTimer disposes
    /// each of them when the character dies.
    /// </summary>
    private readonly List<IDisposable> timer = new List<IDisposable>();

    public bool IsThorns;
    public double Throns;
    public bool IsHitSelf;
    public double HitSelf;
    /// <summary>
    /// Last commanded or cast position: Update ends escaping when the character gets within 1 unit
    /// of it, DoAttackAction sets it to the current or target position, and teleports reset it to
    /// the new spot.
    /// </summary>
    public Vector3 lastPressPoint;
    public bool WantAttack;
    public bool OtherMove;

    private GameObject _target;
    public GameObject skillAimTarget;
    public GameObject lockTarget;
    public BattleData info;
    public CharacterData charData;
    public Animator ani;
    public bool isReflection;
    public int sex;
    /// <summary>
    /// Cooldown factor passed to every skill timer every 0.2 seconds after being clamped to 0..1;
    /// skill test mode forces it to 1.
    /// </summary>
    public double CDFactor = 0;
    public double baseSkillDamageFactor = 0;
    public double addSkillDamageFactor = 0;
    public bool NoHpRecover = false;

    private PlayMakerFSM mfsm;
    public IDisposable bufftimer;
    private BehaviorTree mbt;
    public CapsuleCollider cc;
    public Dictionary<string, int> skillLevels = new Dictionary<string, int>();
    public List<EquipData> equipSkills = new List<EquipData>();
    public List<BattleSkillTimer> fireSkills = new List<BattleSkillTimer>();
    /// <summary>
    /// Active buffs keyed by SkillConfig.Id, so one id holds at most one buff at a time; HUD buff
    /// views follow this dictionary's add, remove and replace events.
    /// </summary>
    public ReactiveDictionary<string, BuffData> mybuffs;
    public Rigidbody rig;
    public NavMeshAgent nav;
    public GameObject cycle;
    HitEffect he;
    /// <summary>
    /// Skill slots built once by InitSkillInfo in the order of info.EquipsSkills; index 0 is what
    /// DoTargetAttack(0) treats as the normal attack and is never lock-checked.
    /// </summary>
    public List<BattleSkillTimer> skills;
    /// <summary>
    /// Skill trigger data keyed by skill name, filled in InitSkillInfo; FiltedSkills reads
    /// triggerCondition from it as a Lua condition.
    /// </summary>
    Dictionary<string, CharacterData.SpeicalSkillConditions> condtions;
    public List<SkillConfig> runes;
    public long startexp;
    public int startlevel;
    public List<MonsterGroupDropConfig> MonsterGroupDropConfigs;
    public bool NoHurted;
    public bool AttackRecoverAP;
    public double AttackRecoverAPFactor;
    public SkillGroupConfig currentSendSkill;
    public bool UnDead;
    /// <summary>
    /// Chance rolled in CostLogical, when a hit would bring HP to zero or below, to keep the
    /// character alive at 1 HP instead.
    /// </summary>
    public double UNDP;
    /// <summary>
    /// Flat amount subtracted from each positive hit in CostLogical before the percentage
    /// reduction; if it exceeds the hit, the hit is dropped with a NoDamage tip.
    /// </summary>
    public double CostDamage;
    public bool CanSuckHp;
    public double SuckingHp;

    /// <summary>
    /// Escape duration in seconds; Update ends escaping once EascpedAcc reaches this value.
    /// </summary>
    public float EascingTime;
    public float EascpedAcc = 0;
    RaycastHit groundHit;
    float godacc;
    /// <summary>
    /// Last ground point found by CheckGround's sphere cast; the character is moved back onto it
    /// when nothing is found below and it has dropped more than 0.5 under it.
    /// </summary>
    Vector3 lastRayPoint;

    /// <summary>
    /// True while any control effect is active or any non-constant debuff is held; the
    /// non-short-circuit | means GetDebuff is always evaluated.
    /// </summary>
    public bool hasDeBuff => isContrlling | GetDebuff().Count != 0;

    public bool isContrlling => Controlling > 0;

    /// <summary>
    /// Reading target drops the reference once the referenced character has died, so callers see
    /// null rather than a dead target; objects without a CharacterBattleCtrl are kept as they are.
    /// </summary>
    public GameObject target
    {
        get
        {
            if (_target != null)
            {
                var tb = _target.GetComponent<CharacterBattleCtrl>();
                if (tb != null && tb.isDead) _target = null;
            }

            return _target;
        }
        set => _target = value;
    }
    GameObject shieldobj;
    private IClickObject click;
    private Hud bossHud;
    private Hud tophud;

    /// <summary>
    /// Aim point for skills: with a target, this character's capsule is posed at the target's
    /// position and rotation, the point on it closest to cc.center is taken, and that point is
    /// dropped with a 100-unit downward ray onto layer 10, falling back to the unprojected point if
    /// nothing is hit; without a target it is one unit ahead of and half a unit below the
    /// character.
    /// </summary>
    public Vector3 targetPos
    {
        get
        {
            if (target != null)
            {
                var ts = target.transform;
                Vector3 pt = Physics.ClosestPoint(cc.center, cc, ts.position, ts.rotation);
                if (Physics.Raycast(pt, Vector3.down, out var hit, 100, 1 << 10))
                {
                    return hit.point;
                }

                return pt;
            }
            else
            {
                return transform.forward + transform.position + transform.up * -0.5f;
            }
        }
    }

    /// <summary>
    /// Lazily caches the PlayMakerFSM, adding one to the object when none exists, so this getter
    /// never returns null.
    /// </summary>
    public PlayMakerFSM fsm
    {
        get
        {
            if (mfsm == null)
            {
                if (gameObject.GetComponent<PlayMakerFSM>())
                {
                    mfsm = gameObject.GetComponent<PlayMakerFSM>();
                    return mfsm;
                }

                mfsm = gameObject.AddComponent<PlayMakerFSM>();
            }

            return mfsm;
        }
    }

    /// <summary>
    /// Returns an existing BehaviorTree, or adds one only when charData.useBehaivourTree is set;
    /// otherwise it stays null, which is why Update, Relive and Dead check it before use.
    /// </summary>
    public BehaviorTree bt
    {
        get
        {
            if (mbt == null)
            {
                if (gameObject.GetComponent<BehaviorTree>())
                {
                    mbt = gameObject.GetComponent<BehaviorTree>();
                    return mbt;
                }

                if (charData.useBehaivourTree)
                {
                    mbt = gameObject.AddComponent<BehaviorTree>();
                }
            }

            return mbt;
        }
    }

    /// <summary>
    /// 循环，表示怪物被攻击的总量，AI之类的用于表示玩家在循环中对怪物的威胁等级
    /// </summary>
    public double Harted
    {
        // Hate is kept in SimBattle keyed by this character, not on the instance, so setting
        // Harted goes through SimBattle.ChangeHateredValue.
        get => SimBattle.GetHateredValue(this);
        set => SimBattle.ChangeHateredValue(this, value);
    }

    /// <summary>
    /// Toggles the FSM, the NavMeshAgent if present, Rigidbody gravity and the capsule collider
    /// together, so a disabled character neither thinks, moves, falls nor collides.
    /// </summary>
    public void ActiveAllFunctional(bool active)
    {
        fsm.enabled = active;
        if (nav) nav.enabled = active;
        rig.useGravity = active;
        cc.enabled = active;
    }

    /// <summary>
    /// Runs callback once for each tick from 0 to time-1 on a counter that advances on its own;
    /// callbacks are only registered when callback is not null.
    /// </summary>
    public void TimerBuff(int time, float duration, Action<CharacterBattleCtrl> callback)
    {
        if (callback != null)
        {
            IntReactiveProperty timer = new IntReactiveProperty(0);
            // Feeds the counter's own changes back into it through TimeInterval and BatchFrame, so
            // each emitted batch raises the value by one and keeps the counter stepping; the
            // subscription is tied to this object's lifetime.
            timer.TimeInterval().BatchFrame().Subscribe(_ => { timer.Value += 1; }).AddTo(this);
            for (var i = 0; i < time; i++)
            {
                var tick = i;
                // Copying i into tick makes each lambda compare against its own index rather than
                // the loop variable's final value.
                timer.Where(t => t == tick).Subscribe(_ => { callback(this); });
            }

            // Once the counter reaches time, disposing the property ends the ticking and completes
            // the per-tick subscriptions.
            timer.Where(t => t >= time).Subscribe(_ => { timer.Dispose(); });
        }
    }

    /// <summary>
    /// Shared by all characters and filled once by the first Init that finds it empty; GetRandomTip
    /// draws from it for miss messages.
    /// </summary>
    public static List<string> tips = new List<string>();
    /// <summary>
    /// Animator parameter hashes computed once so SetBool, SetInteger and SetFloat calls avoid
    /// string lookups each time.
    /// </summary>
    private static readonly int Seed = Animator.StringToHash("Seed");
    private static readonly int SkillId = Animator.StringToHash("SkillId");
    private static readonly int Speed = Animator.StringToHash("Speed");
    private static readonly int IsDead = Animator.StringToHash("IsDead");
    private static readonly int Stun = Animator.StringToHash("Stun");

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index is 0..Count-1; this
    /// needs tips to be non-empty, which Init ensures.
    /// </summary>
    public string GetRandomTip()
    {
        return tips[UnityEngine.Random.Range(0, tips.Count)];
    }

    public void SetLockTarget(GameObject lockTarget)
    {
        this.lockTarget = lockTarget;
    }

    public void SetLockTargetNull()
    {
        lockTarget = null;
    }

    /// <summary>
    /// Ignored while isLockingTarget is set, so a locked target cannot be replaced by auto
    /// targeting; a non-null target on the controlled character is also broadcast as TargetChanged.
    /// </summary>
    public void SetTarget(GameObject target)
    {
        if (isLockingTarget)
        {
            return;
        }

        this.target = target;
        if (target != null && isCtrl.Value)
        {
            FacadeMgr.BoardMessage(Commands.TargetChanged, this, target);
        }
    }

    /// <summary>
    /// Subscribed to SPD in Init: clamps attack speed to 0..3 and maps it through
    /// GameTypes.SpeedFomal into the animator playback speed.
    /// </summary>
    private void ChangeSpeed(double value)
    {
        value = Mathf.Clamp((float)value, 0, 3);
        ani.speed = GameTypes.SpeedFomal(value);
    }

    /// <summary>
    /// Subscribed to MOV in Init: clamps movement speed to 0..10 before writing it to the
    /// NavMeshAgent, if there is one.
    /// </summary>
    private void ChangeMoveSpeed(double value)
    {
        value = Mathf.Clamp((float)value, 0, 10);
        if (nav)
        {
            nav.speed = (float)value;
        }
    }

    /// <summary>
    /// Clamps the new AP into 0..MAXAP and shows the truncated gain; for example AP 40.7 plus 10
    /// with MAXAP 45 gives 45, the tip shows 45 - 40 = 5, and AP is stored as the integer 45.
    /// </summary>
    public void AddAP(double ap)
    {
        var refv = AP.Value + ap;
        refv = Mathf.Clamp((float)refv, 0, (float)MAXAP);
        ShowTip($"<color=#53F2F8>{(int)refv - (int)AP.Value}</color>", 1, 1, true, true);
        AP.Value = (int)refv;
    }

    /// <summary>
    /// Sets a public field by name through reflection with a boxed double, so the named field must
    /// be of type double for SetValue to accept it.
    /// </summary>
    public void UpdateAttribute(string AttributeName, double Value)
    {
        GetType().GetField(AttributeName).SetValue(this, Value);
    }

    /// <summary>
    /// Per frame: shows queued dialog, refreshes the selection circle, and once the battle has
    /// started handles escape timing, stun reaction, the invincibility watchdog and mouse
    /// targeting.
    /// </summary>
    private void Update()
    {
        if (dialogMessage.Count > 0)
        {
            // One bubble per 3 seconds: the accumulator only resets when a message is shown, and
            // it keeps counting while messages wait.
            if (diaacc >= 3f)
            {
                ShowDialog(dialogMessage.Dequeue());
                diaacc = 0;
            }

            diaacc += UnityEngine.Time.deltaTime;
        }

        PlayerSelection();
        // Everything below needs the battle to have started; before that only dialog and selection
        // visuals run.
        if (!startBattle)
        {
            return;
        }

        // Escape ends either when its time budget runs out or when the character has arrived
        // within 1 unit of lastPressPoint.
        if (bt != null && Eascaping)
        {
            if (EascpedAcc >= EascingTime)
            {
                Eascaping = false;
            }

            if (nav != null && Vector3.Distance(transform.position, lastPressPoint) <= 1f)
            {
                Eascaping = false;

                Eascaping = false;
            }

            EascpedAcc += UnityEngine.Time.deltaTime;
        }

        // CheckControlling may make a non-controlled party member cast a debuff-clearing skill
        // while stunned or stopped.
        CheckControlling();

        CheckUnDeadBug();
        MouseSetTarget();
    }

    /// <summary>
    /// Only the directly controlled character reacts to the first skill key, so one press retargets
    /// the whole selection once.
    /// </summary>
    void MouseSetTarget()
    {
        if (isCtrl.Value && InputManager.GetKeyDown(FacadeMgr.inputMgr.skills[0]))
        {
            SelectTarget();
        }
    }

    /// <summary>
    /// Gives the hovered enemy to this character and to every selected player character; nothing
    /// happens when no enemy is hovered.
    /// </summary>
    private void SelectTarget()
    {
        if (IClickEnemy.CurrentHoverEnemy != null)
        {
            SetTarget(IClickEnemy.CurrentHoverEnemy);
            foreach (var character in MonoSingleton<SelectionManager>.Instance.currentSelectPlayers)
            {
                if (character != null)
                {
                    character.SetTarget(IClickEnemy.CurrentHoverEnemy);
                }
            }
        }
    }

    /// <summary>
    /// params[0] true switches the controlled character to behavior-tree play with the AILevel1 FSM
    /// template, false returns it to the PlayerCtl template; characters other than the controlled
    /// one ignore the message.
    /// </summary>
    public void ActiveAutoBattle(params object[] prams)
    {
        if (isCtrl.Value)
        {
            if (Utility.CTBoolean(prams[0]))
            {
                bt.enabled = true;
                // The FSM is disabled before its template is swapped and re-enabled afterwards, so
                // the new template starts from its initial state.
                fsm.enabled = false;

                fsm.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>("FSMTemplate/PlayerAI/AILevel1", false));
                fsm.enabled = true;
            }
            else
            {
                bt.enabled = false;
                fsm.enabled = false;
                fsm.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>("FSMTemplate/PlayerAI/PlayerCtl", false));
                fsm.enabled = true;
            }
        }
    }

    /// <summary>
    /// Invincibility watchdog: while isGod is above zero acc grows, and every 7 seconds isGod is
    /// cleared unless some active buff's skill instructions still contain a God instruction; death
    /// resets the counters.
    /// </summary>
    private void CheckUnDeadBug()
    {
        if (isDead)
        {
            godacc = 0;
            isGod = 0;
            return;
        }

        if (isGod > 0)
        {
            acc += UnityEngine.Time.deltaTime;
        }

        // The 7-second check scans every buff in mybuffs; only skills with useInstructions set are
        // inspected for a God instruction.
        if (acc >= 7f)
        {
            bool flag = false;
            foreach (var buff in mybuffs)
            {
                if (buff.Value.skill.useInstructions)
                {
                    flag |= buff.Value.skill.skillInstructions.Any(x => x is God);
                }
            }

            if (!flag)
            {
                acc = 0;
                isGod = 0;
                return;
            }

            acc = 0;
        }
    }

    /// <summary>
    /// Runs in FixedUpdate: tracks the last ground point and applies the extra gravity; dead
    /// characters are skipped entirely.
    /// </summary>
    void CheckGround()
    {
        if (isDead)
        {
            return;
        }

        RaycastHit hit;
        // Sphere cast of radius 0.5 from 3 units above the character, straight down for up to 1000
        // units against layer 10 only.
        if (Physics.SphereCast(transform.position + Vector3.up * 3f, 0.5f, Vector3.down, out hit, 1000, 1 << 10))
        {
            lastRayPoint = hit.point;
        }
        else if (transform.position.y - lastRayPoint.y < -0.5)
        {
            // No ground below and more than 0.5 units under the last ground point: the character
            // is put back on that point.
            transform.position = lastRayPoint;
        }

        // Flying characters skip the extra downward acceleration.
        if (!isFlying) UseGravity();
    }

    /// <summary>
    /// Adds 9.8 downward acceleration every physics step once the battle has started, independent
    /// of Rigidbody.useGravity.
    /// </summary>
    void UseGravity()
    {
        if (!startBattle) return;
        Vector3 gravity = Vector3.down * 9.8f;
        rig.AddForce(gravity, ForceMode.Acceleration);
        Debug.DrawLine(rig.position, Vector3.down * 3, Color.green);
    }

    void FixedUpdate()
    {
        CheckGround();
    }

    /// <summary>
    /// Only characters whose original camp is Player have a selection circle; it is shown when
    /// selected and always shown for the controlled character.
    /// </summary>
    void PlayerSelection()
    {
        if (orignalCamp != GameCampType.Player)
        {
            return;
        }

        if (isSelected) SelectCircle.SetActive(true);
        else SelectCircle.SetActive(false);
        if (isCtrl.Value) SelectCircle.SetActive(true);
    }

    public void Kill()
    {
        Hp.Value = 0;
    }

    /// <summary>
    /// Lets a non-controlled party member react to being stunned or stopped: the first ready
    /// debuff-clearing skill that works while controlled is moved to the front of fireSkills and
    /// cast, and RemoveAllDebuff runs as its completion callback.
    /// </summary>
    public void ActiveDefend()
    {
        if (isPlayer.Value && !isCtrl.Value)
        {
            var tags = GetSkillByTypeCanTriggerInControlling(AISkillTag.ClearDebuff);
            if (tags.Count != 0)
            {
                // DoAttackAction runs the callback synchronously at its end, so debuffs are
                // removed right after the cast starts.
                fireSkills.Insert(0, tags[0]);
                DoTargetAttack(tags[0], () => RemoveAllDebuff());
                return;
            }
        }
    }

    /// <summary>
    /// Treats the animator being in the Stun state on layer 0, or attack speed at or below 0.01, as
    /// being controlled.
    /// </summary>
    void CheckControlling()
    {
        var stateinfo = ani.GetCurrentAnimatorStateInfo(0);
        if (stateinfo.IsName("Stun") || SPD.Value <= 0.01)
        {
            ActiveDefend();
        }
    }

    public bool HasWeapon(string propId)
    {
        return WearedEquips.Contains(propId);
    }

    /// <summary>
    /// 属性刷新
    /// </summary>
    public void ResetAllAttribute()
    {
        // Recomputes every combat stat from one of three sources: editor test data, the live save
        // (players), or the level config (enemies); the shared block below then copies the chosen
        // set onto this character.
        Attribtues attribtues;
        if (isPlayer.Value)
        {
            AttributeMgr playerAttribute = new AttributeMgr(charData);
            if (MonoSingleton<SimBattle>.Instance.EditorMode)
            {
                // Uses the first test entry whose 角色id matches charData.tempId; First throws if
                // the editor data has no entry for this character.
                var testdata =
                    MonoSingleton<SimBattle>.Instance.testDatas.Where(x => charData.tempId == x.角色id).First();
                attribtues = playerAttribute.GetAttributesBySkillEditor(testdata.装备, (int)testdata.Level);
                WearedEquips.Clear();
                foreach (var eq in testdata.装备)
                {
                    WearedEquips.Add(eq.propId);
                }

                // Runes from the test data are appended to runes, creating the list when it is
                // missing.
                if (testdata.符文 != null)
                {
                    if (testdata.符文.Count != 0)
                    {
                        if (runes == null)
                        {
                            runes = new List<SkillConfig>();
                        }

                        foreach (var runeSim in testdata.符文)
                        {
                            runes.Add(ConfigInfo.GetSkillConfig(runeSim.rune));
                        }
                    }
                }

                SetCurrentLevel((int)testdata.Level);
            }
            else
            {
                attribtues = playerAttribute.GetAttributes();
                WearedEquips.Clear();
                foreach (var equip in FacadeMgr.gameData.props)
                {
                    var propConfig = equip.Value.GetProp();
                    // Props whose propfuc is at or above 武器 and whose ownerId is this character's
                    // Cid count as worn weapons.
                    if (propConfig.propfuc >= GameTypes.PropFuc.武器)
                    {
                        if (equip.Value.ownerId == charData.Cid)
                        {
                            //装备武器
                            WearedEquips.Add(propConfig.Id);
                            equips.Add(equip.Key);
                        }
                    }
                }


                currentLevel = info.level;
            }
        }
        else
        {
            AttributeMgr enemyAttribute = new AttributeMgr(charData, 1);
            attribtues = enemyAttribute.GetEnemyAtt();
            // A non-zero SimBattle.hardLevel overrides the selected level when choosing the enemy
            // level config.
            var cfglevel = MonoSingleton<SimBattle>.Instance.hardLevel != 0
                ? MonoSingleton<SimBattle>.Instance.hardLevel
                : FacadeMgr.gameData.levelSelect;
            GameLevelConfig levelConfig = FacadeMgr.gameData.GetCurrentLevelConfig(cfglevel);
            // Guide, Memory and MemoryDefend scenes always use the level 1 config regardless of
            // the selected level.
            if (MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.Guide ||
                MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.Memory ||
                MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.MemoryDefend)
            {
                levelConfig = FacadeMgr.gameData.GetCurrentLevelConfig(1);
            }

            // The level config's base attributes are applied through SetAllValue on top of the
            // enemy attributes from AttributeMgr.
            attribtues.SetAllValue(levelConfig.baseAtt);
        }

        // SPD and MOV are assigned through .Value so their subscriptions push the new values to
        // the animator and NavMeshAgent; this needs Init to have created them first.
        MAXAP = attribtues.MAXAP;
        APR = attribtues.APR;
        MAXHP = attribtues.MAXHP;
        ATK = attribtues.ATK;
        RDM = attribtues.RDM;
        MAG = attribtues.MAG;
        RST = attribtues.RST;
        ADV = attribtues.ADV;
        HIT = attribtues.HIT;
        SPD.Value = attribtues.SPD;
        MOV.Value = attribtues.MOV;
        SPR = attribtues.SPR;
        CRI = attribtues.CRI;
        Wind = attribtues.Wind;
        Fire = attribtues.Fire;
        Ground = attribtues.Ground;
        Lighting = attribtues.Lighting;
        Water = attribtues.Water;
        Holy = attribtues.Holy;
        Dark = attribtues.Dark;
        Time = attribtues.Time;
        POISON = attribtues.POISON;
        FREEZE = attribtues.FREEZE;
        STONE = attribtues.STONE;
        DEATH = attribtues.DEATH;
        BLEED = attribtues.BLEED;
        PARALYSIS = attribtues.PARALYSIS;
        SILENCE = attribtues.SILENCE;
        FRAILTY = attribtues.FRAILTY;
        HAT = attribtues.HAT;
        HEAL = attribtues.HEAL;
        DAMD = attribtues.DAMD;
        CRIM = attribtues.CRIM;
        CURE = attribtues.CURE;

        // Outside editor mode runes are replaced by the character's special skills, discarding any
        // editor-added entries.
        if (!MonoSingleton<SimBattle>.Instance.EditorMode) runes = charData.GetSpecialSkills();
        sex = charData.sex;
    }

    /// <summary>
    /// Writes HP, AP and their ratios back to charData so they survive the battle; Hprate comes
    /// from DeathRate and Aprate is AP / MAXAP.
    /// </summary>
    public void SaveState()
    {
        charData.CurrentHp.Value = Hp.Value;
        charData.battleInfo.Hprate = (float)DeathRate;
        charData.CurrentAp.Value = AP.Value;
        charData.battleInfo.Aprate = (float)(AP.Value / MAXAP);
    }

    public int currentLevel;

    /// <summary>
    /// Only raises the stored level, for example current 5 and SetCurrentLevel(3) keeps 5, but the
    /// top HUD is refreshed either way.
    /// </summary>
    public void SetCurrentLevel(int level)
    {
        if (level > currentLevel) currentLevel = level;

        tophud?.SetLevel(currentLevel);
    }

    /// <summary>
    /// One-time setup whose order matters: camp flags, physics, components, message handlers, a
    /// field copy of the battle info, stats, animator, HUDs, HP/AP, level handling and finally
    /// skills and navigation settings; later steps read values created by earlier ones.
    /// </summary>
    public void Init(GameCampType playType, MonsterData monsterData = null)
    {
        orignalCamp = playType;
        // isCtrl starts false here; anything below that reads it (such as the FreezePositionY
        // constraint) sees false during Init.
        isCtrl = new ReactiveProperty<bool>();
        behaviourType = PlayerBehaviourType.StopDoDefend;
        baseSkillDamageFactor = 0;
        isPlayer = new ReactiveProperty<bool>(playType == GameCampType.Player);
        if (playType == GameCampType.NPC)
        {
            isNpc = true;
        }

        // The reflection skill is recognised by this name in DoAttackAction, where it adds a buff
        // instead of playing an animation.
        reflectionSkillName = MessageEnum.弹反.ToString();

        rig = GetComponent<Rigidbody>();
        if (SelectCircle == null && playType == GameCampType.Player)
        {
            SelectCircle = ResourceMgr.CreateObj("Prefabs/PlayerSelecting", transform);
        }

        // The shared tip list is filled only when empty, so later characters reuse the first one's
        // localized strings.
        if (tips == null || tips.Count == 0)
        {
            tips = new List<string>
            {
                Localization.Get(200121),
                Localization.Get(90101),
                Localization.Get(90102),
                Localization.Get(90103),
                Localization.Get(90104),
                Localization.Get(90105),
                Localization.Get(90106)
            };
        }

        // Navigating characters get a dynamic, rotation-locked Rigidbody with drag and continuous
        // collision; noNav characters are kinematic and gravity-free.
        if (!charData.noNav)
        {
            rig.freezeRotation = true;
            rig.drag = 2;
            rig.interpolation = RigidbodyInterpolation.Interpolate;
            rig.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        }
        else
        {
            rig.freezeRotation = true;
            rig.isKinematic = true;
            rig.useGravity = false;
        }

        // NPCs cannot rotate or move vertically through physics.
        if (isNpc)
        {
            rig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        }

        if (isCtrl.Value) rig.constraints = RigidbodyConstraints.FreezePositionY;
        he = GetComponent<HitEffect>();
        ani = GetComponent<Animator>();
        cc = GetComponent<CapsuleCollider>();
        nav = GetComponent<NavMeshAgent>();

        // Each camp gets its own click handler component.
        if (playType == GameCampType.Player)
            gameObject.AddComponent<IClickPlayer>();
        else if (playType == GameCampType.NPC) gameObject.AddComponent<IClickNPC>();
        else if (playType == GameCampType.Enemy)
        {
            gameObject.AddComponent<IClickEnemy>();
        }

        // These handlers are removed in OnDestroy; the player-only ones added further down are
        // removed there too.
        FacadeMgr.AddMessage(Commands.ShowBattleLine, this, OnShowBattleLine);
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStartBattle);
        FacadeMgr.AddMessage(Commands.OnEndBattle, this, OnFightFinish);
        FacadeMgr.AddMessage(Commands.OnUseProp, this, OnUseProp);
        info = new BattleData();
        if (!isPlayer.Value)
        {
            rig.isKinematic = true;
            rig.interpolation = RigidbodyInterpolation.Interpolate;
            rig.collisionDetectionMode = CollisionDetectionMode.Continuous;
        }

        // Copies every public field of charData.battleInfo into the new BattleData by reflection;
        // reference-typed fields end up shared with charData.battleInfo rather than duplicated.
        var fileds = info.GetType().GetFields();
        foreach (var field in fileds)
        {
            field.SetValue(info, field.GetValue(charData.battleInfo));
        }

        // SPD and MOV must exist and be subscribed before ResetAllAttribute, which writes their
        // values; the subscriptions then drive animator speed and agent speed.
        SPD = new ReactiveProperty<double>(info.BaseAtt.SPD);
        SPD.Subscribe(ChangeSpeed).AddTo(this);
        MOV = new ReactiveProperty<double>(info.BaseAtt.MOV);
        MOV.Subscribe(ChangeMoveSpeed).AddTo(this);
        ResetAllAttribute();
        // Mass is taken from the base attributes and kept within 1..300.
        rig.mass = Mathf.Clamp((float)info.BaseAtt.MAS, 1, 300);

        // Unless charData.changeCC is set, the capsule is centred at half its height so its bottom
        // sits at the object's origin.
        if (cc != null && !charData.changeCC) cc.center = new Vector3(cc.center.x, cc.height / 2f, cc.center.z);
        // Animator path is "Animator/" plus the job name, with "X" appended for player 法师 and 游侠;
        // a non-empty info.animatorPath overrides both.
        string path = "Animator/" + info.job;
        if (info.job == GameTypes.JobType.法师 && isPlayer.Value)
        {
            path += "X";
        }
        else if (info.job == GameTypes.JobType.游侠 && isPlayer.Value)
        {
            path += "X";
        }

        if (!string.IsNullOrEmpty(info.animatorPath))
        {
            path = info.animatorPath;
        }

        Debug.Log(Localization.Get(90107) + path);

        ani.runtimeAnimatorController =
            ResourceMgr.Load<RuntimeAnimatorController>(path);
        // ShieldHp must exist before BindHud subscribes to it.
        ShieldHp = new ReactiveProperty<double>(0).AddTo(this);
        tophud = ResourceMgr.CreateUIPrefab("Hud", FacadeMgr.uiMgr.HudCanvas).GetComponent<Hud>();

        // Editor mode gives players a fresh full HP/AP; outside it a saved HP of zero or less is
        // raised to 1 so the character does not start dead.
        if (isPlayer.Value)
        {
            if (MonoSingleton<SimBattle>.Instance.EditorMode)
            {
                charData.CurrentHp = new ReactiveProperty<double>(MAXHP);
                charData.CurrentAp = new ReactiveProperty<double>(MAXAP);
            }

            else
            {
                if (charData.CurrentHp.Value <= 0)
                {
                    charData.CurrentHp.Value = 1;
                }
            }

            // The key hint shows the key bound to this character's index in inputMgr.players.
            keyButton = ResourceMgr.CreateUIPrefab("playerbutton", tophud.transform.Find("View"));
            keyButton.GetComponentInChildren<Text>().text =
                GameOptions.Instance.TranslateKeyName(FacadeMgr.inputMgr.players[index].ToString());
        }

        // Players resume from their saved HP and AP, everyone else starts at the maximum.
        Hp = new ReactiveProperty<double>(isPlayer.Value ? charData.CurrentHp.Value : MAXHP).AddTo(this);
        AP = new ReactiveProperty<double>(isPlayer.Value ? charData.CurrentAp.Value : MAXAP).AddTo(this);
        Name = new ReactiveProperty<string>(charData.Name).AddTo(this);
        if (mybuffs == null)
        {
            mybuffs = new ReactiveDictionary<string, BuffData>();
        }

        // Enemies show their configured level; players take level and experience from save data,
        // remember them for ResetBattle, and listen for level, experience and aiming messages.
        if (!isPlayer.Value)
        {
            SetCurrentLevel(charData.ShowLevel);
        }
        else
        {
            info.exp = charData.battleInfo.exp;
            info.level = charData.battleInfo.level;
            info.OnLevelChanged += OnLevelChanged;
            info.OnExpChanged += OnExpChanged;
            startexp = info.exp;
            startlevel = info.level;
            SetCurrentLevel(startlevel);
            FacadeMgr.AddMessage(Commands.FreeAim, this, FreeAim);
            FacadeMgr.AddMessage(Commands.AimTogether, this, AimTogether);
            FacadeMgr.AddMessage(Commands.StartCtrlPlayerAutoBattle, this, ActiveAutoBattle);
        }

        // Wires one HUD to this character's reactive values; every subscription is tied to the
        // HUD's lifetime, so a destroyed HUD stops receiving updates.
        void BindHud(Hud hudb)
        {
            hudb.SetCharacterData(charData);
            hudb.SetLevel(currentLevel);
            hudb.target = transform;
            // The shield effect is created on the first emission and scaled by the character's x
            // scale; it is visible only while shield HP is above zero, and the HUD bar shows
            // shield as a fraction of MAXHP.
            ShieldHp.Subscribe(value =>
            {
                if (shieldobj == null)
                {
                    shieldobj = ResourceMgr.CreateObj("Effects/Shield", transform);
                    shieldobj.transform.localScale *= transform.localScale.x;
                }

                if (hudb != null)
                {
                    hudb.SetShield((float)(value / MAXHP));
                }

                shieldobj.SetActive(value > 0);
            }).AddTo(hudb);
            // ReactiveProperty replays its current value on subscribe, so this also runs once at
            // bind time; a value at or below zero hides the HUDs and calls Dead, and the bar shows
            // the value clamped into 0..MAXHP.
            Hp.Subscribe(value =>
            {
                if (isDead) return;
                if (value < 0) value = 0;
                if (value >= MAXHP) value = MAXHP;
                if (value <= 0 && !isDead)
                {
                    if (bossHud != null) bossHud.gameObject.SetActive(false);
                    hudb.gameObject.SetActive(false);
                    Dead();
                }

                hudb.SetHp((float)(value / MAXHP));
            }).AddTo(hudb);
            // AP is clamped into 0..MAXAP for display; only players show an AP bar.
            AP.Subscribe(value =>
            {
                if (value < 0) value = 0;
                else if (value > MAXAP) value = MAXAP;
                if (isPlayer.Value)
                {
                    hudb.SetAp(value, MAXAP);
                }
                else
                {
                    hudb.HideAP();
                }
            }).AddTo(hudb);
            Name.Subscribe(value => { hudb.SetName(value, true, !isPlayer.Value); }).AddTo(hudb);
            hudb.job.gameObject.SetActive(charData.SpeicalJob == 0);
            hudb.SetJob(charData.battleInfo.job, playType, monsterData);
            hudb.SetLevel(currentLevel);

            // The HUD mirrors mybuffs: adds and replacements add a view, removals remove it.
            mybuffs.ObserveAdd().Subscribe(x => { hudb.AddBuffView(x.Value); }).AddTo(hudb);
            mybuffs.ObserveRemove().Subscribe(x => { hudb.RemoveBuffView(x.Value); }).AddTo(hudb);
            mybuffs.ObserveReplace().Subscribe(x => { hudb.AddBuffView(x.NewValue); }).AddTo(hudb);
        }

        // HUD width is 300 for objects scaled above 2, otherwise 150 times the x scale; for
        // example scale 1.5 gives 225.
        BindHud(tophud);
        (tophud.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
            transform.localScale.x > 2f ? 300 : transform.localScale.x * 150);

        if (monsterData != null) isBoss = monsterData.MonsterLvType == MonsterLvType.Boss;

        // Bosses get a second HUD on the main canvas bound the same way, plus a "current/max" HP
        // text.
        if (isBoss && !isPlayer.Value)
        {
            bossHud = ResourceMgr.CreateUIPrefab(isBoss ? "BossHud" : "Hud", FacadeMgr.uiMgr.Canvas).GetComponent<Hud>();
            bossHud.isboss = charData.battleInfo.isBoss;
            bossHud.SetFace(charData.GetFaceIcon(), true);
            BindHud(bossHud);
            Hp.Subscribe(x => { bossHud.hpvalue.text = $"{(int)x}/{(int)MAXHP}"; }).AddTo(this);
        }

        gameObject.name = charData.Name;
        InitSkillInfo();


        // Stopping distance is the capsule radius (or 1 without a capsule) times the x scale; for
        // example radius 0.5 at scale 2 stops 1 unit short.
        if (nav)
        {
            nav.acceleration = 50f;
            nav.angularSpeed = 500;
            nav.stoppingDistance = (cc != null ? cc.radius : 1f) * transform.localScale.x;
        }

        GameTypes.GetAttackArea(this);
        if (!gameObject.GetComponent<SoundCtrl>())
        {
            gameObject.AddComponent<SoundCtrl>();
        }
    }

    /// <summary>
    /// Handles item use for player characters; parms must be [PropConfig, CharacterData], and any
    /// other length is ignored.
    /// </summary>
    void OnUseProp(object[] parms)
    {
        if (isPlayer.Value)
        {
            if (parms.Length == 2)
            {
                PropConfig propConfig = parms[0] as PropConfig;
                CharacterData targetDataout = parms[1] as CharacterData;
                if (targetDataout != null)
                {
                    // HealAll items restore every receiving player from the ratios already stored
                    // on its own charData.battleInfo, and skip the per-character branch.
                    if (propConfig.skillname.Contains("HealAll"))
                    {
                        if (propConfig.skillname.Contains("HealAllHp"))
                            Hp.Value = charData.battleInfo.Hprate * MAXHP;
                        if (propConfig.skillname.Contains("HealAllAp"))
                        {
                            AP.Value = charData.battleInfo.Aprate * MAXAP;
                        }

                        return;
                    }

                    // Other items only affect the character whose Cid matches, using the ratios
                    // stored on the passed character data.
                    if (targetDataout.Cid == charData.Cid)
                    {
                        Hp.Value = targetDataout.battleInfo.Hprate * MAXHP;
                        AP.Value = targetDataout.battleInfo.Aprate * MAXAP;
                    }
                }
            }
        }
    }

    /// <summary>
    /// When another player character frees its aim, this one drops its target and picks the nearest
    /// enemy; messages from non-players or from itself are ignored.
    /// </summary>
    private void FreeAim(object[] parms)
    {
        CharacterBattleCtrl cbc = parms[0] as CharacterBattleCtrl;
        if (!cbc.isPlayer.Value)
        {
            return;
        }

        if (cbc != this)
        {
            SetTarget(null);
            this.ResetNearTarget();
        }
    }

    /// <summary>
    /// When another player character calls for a shared aim, this one takes the same target,
    /// subject to the target lock in SetTarget.
    /// </summary>
    private void AimTogether(object[] parms)
    {
        CharacterBattleCtrl cbc = parms[0] as CharacterBattleCtrl;
        if (!cbc.isPlayer.Value)
        {
            return;
        }

        if (cbc != this)
        {
            SetTarget(cbc?.target);
        }
    }

    void OnFightFinish(object[] parms)
    {
        isFightFinish = true;
    }

    public GameCampType orignalCamp;
    string reflectionSkillName;
    public GameObject keyButton;
    public bool isFightFinish = false;
    public float acc;
    public float dyingacc;
    public bool checkDebug;

    #region StartBattle

    /// <summary>
    /// Drops the level and experience handlers and restores both info and charData.battleInfo to
    /// the values recorded at Init.
    /// </summary>
    public void ResetBattle()
    {
        info.OnLevelChanged = null;
        info.OnExpChanged = null;
        info.exp = charData.battleInfo.exp = startexp;
        info.level = charData.battleInfo.level = startlevel;
    }

    /// <summary>
    /// Sets a named field, or a property if no field matches, from a double: ReactiveProperty
    /// wrappers are set through .Value and int/float members are converted, so 3.9 stored into an
    /// int becomes 3; names matching neither are ignored.
    /// </summary>
    public void ChangeFieldValue(string field, double value)
    {
        var fi = GetType().GetField(field);
        Type ftype;
        if (fi != null)
        {
            ftype = fi.FieldType;
            if (ftype == typeof(ReactiveProperty<double>))
            {
                ((ReactiveProperty<double>)fi.GetValue(this)).Value = value;
            }
            else if (ftype == typeof(ReactiveProperty<float>))
            {
                ((ReactiveProperty<float>)fi.GetValue(this)).Value = (float)value;
            }
            else if (ftype == typeof(ReactiveProperty<int>))
            {
                ((ReactiveProperty<int>)fi.GetValue(this)).Value = (int)value;
            }
            else if (ftype == typeof(int))
            {
                // Any other member type is set with the boxed double, so it must accept a double.
                fi.SetValue(this, (int)value);
            }
            else if (ftype == typeof(float))
            {
                fi.SetValue(this, (float)value);
            }
            else fi.SetValue(this, value);
        }
        else
        {
            var pi = GetType().GetProperty(field);
            if (pi != null)
            {
                ftype = pi.PropertyType;
                if (ftype == typeof(ReactiveProperty<double>))
                {
                    ((ReactiveProperty<double>)pi.GetValue(this)).Value = value;
                }
                else if (ftype == typeof(ReactiveProperty<float>))
                {
                    ((ReactiveProperty<float>)pi.GetValue(this)).Value = (float)value;
                }
                else if (ftype == typeof(ReactiveProperty<int>))
                {
                    ((ReactiveProperty<int>)pi.GetValue(this)).Value = (int)value;
                }
                else if (ftype == typeof(int))
                {
                    pi.SetValue(this, (int)value);
                }
                else if (ftype == typeof(float))
                {
                    pi.SetValue(this, (float)value);
                }
                else pi.SetValue(this, value);
            }
        }
    }

    /// <summary>
    /// Reads a named field or property as a double, unwrapping ReactiveProperty values of double,
    /// float or int.
    /// </summary>
    public double GetFieldValue(string field)
    {
        var fi = GetType().GetField(field);
        Type ftype;
        if (fi != null)
        {
            ftype = fi.FieldType;
            if (ftype == typeof(ReactiveProperty<double>))
            {
                return ((ReactiveProperty<double>)fi.GetValue(this)).Value;
            }
            else if (ftype == typeof(double))
            {
                return (double)fi.GetValue(this);
            }
            else if (ftype == typeof(ReactiveProperty<float>))
            {
                return ((ReactiveProperty<float>)fi.GetValue(this)).Value;
            }
            else if (ftype == typeof(float))
            {
                return (float)fi.GetValue(this);
            }
            else if (ftype == typeof(ReactiveProperty<int>))
            {
                return ((ReactiveProperty<int>)fi.GetValue(this)).Value;
            }
            else return (double)fi.GetValue(this);
        }
        else
        {
            var pi = GetType().GetProperty(field);
            if (pi != null)
            {
                ftype = pi.PropertyType;
                if (ftype == typeof(ReactiveProperty<double>))
                {
                    return ((ReactiveProperty<double>)pi.GetValue(this)).Value;
                }
                else if (ftype == typeof(double))
                {
                    return (double)pi.GetValue(this);
                }
                else if (ftype == typeof(ReactiveProperty<float>))
                {
                    return ((ReactiveProperty<float>)pi.GetValue(this)).Value;
                }
                else if (ftype == typeof(float))
                {
                    return (float)pi.GetValue(this);
                }
                else if (ftype == typeof(ReactiveProperty<int>))
                {
                    return ((ReactiveProperty<int>)pi.GetValue(this)).Value;
                }
                else return (double)pi.GetValue(this);
            }
        }

        // Names matching neither a field nor a property read as 0.
        return 0;
    }

    /// <summary>
    /// Players only: shows the gained experience, plays a short aura and sound, and destroys the
    /// effect after 2 seconds.
    /// </summary>
    private void OnExpChanged(long lastExp, long currentExp)
    {
        if (!isPlayer.Value)
        {
            return;
        }

        ShowTip($"<color=#eacd76>+ exp {currentExp - lastExp}</color>", 3f, 1f, false, false);
        GameObject eff = ResourceMgr.CreateEffect("PlayerBigSword/Gold aura", transform);
        eff.transform.position = transform.position;

        SoundManager.Create2DAudio("ExpChange");
        Destroy(eff, 2f);
    }

    /// <summary>
    /// Players only: plays the level-up effects, then grants rewards scaled by the number of levels
    /// gained, fully restores HP and AP, and broadcasts the coin and soul changes.
    /// </summary>
    private void OnLevelChanged(int lastLevel, int currentLevel)
    {
        if (!isPlayer.Value)
        {
            return;
        }

        Debug.Log("😊😊😊 LEVELuP");
        ShowTip("LevelUp", 5f, 2f, false, false);
        GameObject eff = ResourceMgr.CreateEffect("CreatePlayer", transform);
        SoundManager.Create2DAudio("LevelUp");
        eff.transform.position = transform.position;
        Destroy(eff, 2f);

        var drops = new List<DropConfig.DropPropConfig>();

        // Rewards scale with levels gained; for example two levels with levelUpSkill 5 give 10 of
        // prop 698, and a zero difference returns before any reward.
        var deltaLevel = currentLevel - lastLevel;
        if (deltaLevel == 0) return;
        var soul = FacadeMgr.gameData.levelUpSkill * deltaLevel;
        drops.Add(new DropConfig.DropPropConfig("698", (int)soul));
        MonoSingleton<SimBattle>.Instance.CreateAwardEffect((int)FacadeMgr.gameData.levelUpSkill, 50, "698",
            this, 5f);
        // A negative cost is a heal in ChangeHp, so -MAXHP refills HP.
        ChangeHp(-MAXHP, GameTypes.HitTipType.Heal);
        AP.Value = MAXAP;
        // Coins go to the job-specific coin prop chosen by GetCoinPropId, AddJobCoin per level
        // gained.
        var coin =
            FacadeMgr.gameData.AddJobCoin * deltaLevel;
        drops.Add(new DropConfig.DropPropConfig(
            FacadeMgr.gameData.GetCoinPropId(info.job), (int)coin));
        MonoSingleton<SimBattle>.Instance.CreateAwardEffect((int)coin, 1, FacadeMgr.gameData.GetCoinPropId(info.job),
            this, 5f);
        MonoSingleton<SimBattle>.Instance.CreateDrops(drops, this, true);
        FacadeMgr.BoardMessage(Commands.OnSkillCoinChange, this, coin);
        FacadeMgr.BoardMessage(Commands.OnSoulChanged, this, soul);
    }

    /// <summary>
    /// Adds per-level growth scaled by the equipment percentage bonus; for example HpAcc 20, two
    /// levels and MAXHPPer 0.1 add 20 × 2 × 1.1 = 44 MAXHP.
    /// </summary>
    void LevelUpAdd(int level)
    {
        var per = new AttributeMgr(charData).GetAttributes();
        MAXHP += info.BaseAtt.HpAcc * level * (1 + per.MAXHPPer);
        MAXAP += info.BaseAtt.APAcc * level * (1 + per.MAXAPPer);
        ATK += info.BaseAtt.ATKAcc * level * (1 + per.ATKPer);
        MAG += info.BaseAtt.MAGAcc * level * (1 + per.MAGPer);
        RDM += info.BaseAtt.RDMAcc * level * (1 + per.RDMPer);
        RST += info.BaseAtt.RSTAcc * level * (1 + per.RSTPer);
        ADV += info.BaseAtt.ADVAcc * level * (1 + per.ADVPer);
        HIT += info.BaseAtt.HITAcc * level * (1 + per.HITPer);
        APR += info.BaseAtt.APRAcc * level * (1 + per.APRPer);
        SPD.Value += info.BaseAtt.SPDAcc * level * (1 + per.SPDPer);
    }

    private void EnQueueMessage(string message)
    {
        dialogMessage.Enqueue(message);
    }

    /// <summary>
    /// Queues one random opening line; characters with tempId 0 have none.
    /// </summary>
    public void ShowStartDialog()
    {
        if (charData.tempId == 0)
        {
            return;
        }

        var diaIds = CharacterData.GetCharacter(charData.tempId).StartDiaglogue;
        if (diaIds == null) return;

        var id = UnityEngine.Random.Range(0, diaIds.Count);
        if (diaIds.Count == 0) return;
        EnQueueMessage(DialogConfig.GetDialog(Convert.ToInt32(diaIds[id])).Message);
    }

    /// <summary>
    /// Battle lines are skipped for the layer 30 character with tempId 1, whenever
    /// Utility.Roll(0.9f) succeeds, and below 0.3 DeathRate, where the dying line takes over.
    /// </summary>
    public void ShowBattleDialog()
    {
        if (gameObject.layer == 30 && charData.tempId == 1L)
        {
            return;
        }

        if (Utility.Roll(0.9f))
        {
            return;
        }

        if (DeathRate < 0.3f)
        {
            return;
        }

        if (charData.tempId == 0)
        {
            return;
        }

        var diaIds = CharacterData.GetCharacter(charData.tempId).AtkDiaglogue;
        if (diaIds == null) return;
        var id = UnityEngine.Random.Range(0, diaIds.Count);
        if (diaIds.Count == 0) return;
        EnQueueMessage(DialogConfig.GetDialog(Convert.ToInt32(diaIds[id])).Message);
    }

    /// <summary>
    /// Queues a random dying line under the same layer, tempId and roll checks; CostLogical calls
    /// it once DeathRate is at or below 0.3.
    /// </summary>
    public void ShowDyningDialog()
    {
        if (gameObject.layer == 30 && charData.tempId == 1L)
        {
            return;
        }

        if (Utility.Roll(0.9f))
        {
            return;
        }

        if (charData.tempId == 0)
        {
            return;
        }

        var diaIds = CharacterData.GetCharacter(charData.tempId).DyingDialogue;
        if (diaIds == null) return;
        if (diaIds.Count == 0) return;
        var id = UnityEngine.Random.Range(0, diaIds.Count);

        EnQueueMessage(DialogConfig.GetDialog(Convert.ToInt32(diaIds[id])).Message);
    }

    /// <summary>
    /// Queues a death line without a random roll; Dead calls it.
    /// </summary>
    public void ShowDeadDialog()
    {
        if (gameObject.layer == 30 && charData.tempId == 1L)
        {
            return;
        }

        if (charData.tempId == 0)
        {
            return;
        }

        var diaIds = CharacterData.GetCharacter(charData.tempId).DeadDiaglogue;
        if (diaIds == null) return;
        if (diaIds.Count == 0) return;
        var id = UnityEngine.Random.Range(0, diaIds.Count);

        EnQueueMessage(DialogConfig.GetDialog(Convert.ToInt32(diaIds[id])).Message);
    }

    private GameObject dialogObj;

    /// <summary>
    /// Only one bubble exists per character; a new message destroys the previous bubble first.
    /// </summary>
    public void ShowDialog(string message)
    {
        if (dialogObj != null)
        {
            Destroy(dialogObj);
        }

        dialogObj = FacadeMgr.uiMgr.ShowDialog(transform, message, 0.5f);
    }

    /// <summary>
    /// Filters fireSkills down to skills that are in range of the target's bound, ready and
    /// allowed, and reports whether any remain; controlled characters never attack this way.
    /// </summary>
    public bool CanAttackByBt()
    {
        if (isContrlling)
        {
            return false;
        }

        bt.Start();
        float distance = GetDistanceFromTargetBound();
        List<BattleSkillTimer> temp = new List<BattleSkillTimer>();
        for (int i = 0; i < fireSkills.Count; i++)
        {
            BattleSkillTimer currentSkill = fireSkills[i];
            // prepareDistance is the maximum casting range, so a skill is kept when the distance
            // does not exceed it.
            if (!(currentSkill.config.prepareDistance < distance) && currentSkill.canActive && currentSkill.CanDo)
            {
                temp.Add(currentSkill);
            }
        }

        fireSkills = temp;
        return fireSkills.Count != 0;
    }

    /// <summary>
    /// Turns physics on for navigating non-boss characters, runs battle-start behaviour skills,
    /// shows the battle line, and opens the startBattle gate for Update, the skill intervals and
    /// gravity.
    /// </summary>
    public void OnStartBattle(object[] parms)
    {
        if (!charData.noNav && !info.isBoss) rig.isKinematic = false;
        CreateBehaviourSkill();
        WantAttack = true;
        OnShowBattleLine(isCtrl.Value);
        startBattle = true;
        ani.SetBool("StartGame", true);
    }

    bool startBattle;
    public float NormalAttackArea;

    /// <summary>
    /// Collects behaviour configs that have a Lua specialSkill, then runs the ChangeAttribute and
    /// HaloBattleAction ones once.
    /// </summary>
    private void CreateBehaviourSkill()
    {
        for (var i = 0; i < charData.behaviours.Count; i++)
        {
            BehaviourConfig bconfig = BehaviourConfig.GetBehaviour(charData.behaviours[i]);
            if (!string.IsNullOrEmpty(bconfig.specialSkill))
            {
                behaviourSkills.Add(bconfig);
            }
        }

        InitBattleOneTimeBehaviourSkill();
        DoSepcailBehaviourSkills();
    }
    /// <summary>
    /// 一次性开播性技能
    /// </summary>
    private void InitBattleOneTimeBehaviourSkill()
    {
        // ChangeAttribute behaviours run their Lua function once at battle start;
        // ExitBattleOneTimeBehaviourSkill calls the matching "OnExit" function on destroy.
        foreach (var bh in behaviourSkills)
        {
            if (bh.BehaviourActionType == BehaviourActionType.ChangeAttribute)
            {
                LuaSumlator.GetFunction(bh.specialSkill)?.Invoke(this);
            }
        }
    }

    /// <summary>
    /// Runs the "OnExit" counterpart of each ChangeAttribute behaviour; missing functions are
    /// skipped by the null-conditional call.
    /// </summary>
    private void ExitBattleOneTimeBehaviourSkill()
    {
        foreach (var bh in behaviourSkills)
        {
            if (bh.BehaviourActionType == BehaviourActionType.ChangeAttribute)
            {
                LuaSumlator.GetFunction(bh.specialSkill + "OnExit")?.Invoke(this);
            }
        }
    }


    /// <summary>
    /// HaloBattleAction behaviours run at battle start and again on revival; DoSpeicalBehaviourExit
    /// undoes them on death.
    /// </summary>
    private void DoSepcailBehaviourSkills()
    {
        foreach (var bh in behaviourSkills)
        {
            if (bh.BehaviourActionType == BehaviourActionType.HaloBattleAction)
            {
                LuaSumlator.GetFunction(bh.specialSkill)?.Invoke(this);
            }
        }
    }

    private void DoSpeicalBehaviourExit()
    {
        foreach (var bh in behaviourSkills)
        {
            if (bh.BehaviourActionType == BehaviourActionType.HaloBattleAction)
            {
                LuaSumlator.GetFunction(bh.specialSkill + "OnExit")?.Invoke(this);
            }
        }
    }

    /// <summary>
    /// Layer equality is used as "same side" throughout this class.
    /// </summary>
    public bool IsAimPlayer()
    {
        return this.target != null && this.target.layer == this.gameObject.layer;
    }

    public bool IsAimEnemy()
    {
        return this.target != null && this.target.layer != this.gameObject.layer;
    }

    /// <summary>
    /// Sun hallows of the current map apply to non-player characters, moon hallows to player
    /// characters.
    /// </summary>
    void CreateHallowBuff()
    {
        string MapId = FacadeMgr.gameData.currentMapRootName.Value;
        Dictionary<HallowDepthNodeInfo, HallowDepthConfig> moon = FacadeMgr.gameData
            .GetMapHallowsSave(MapId, CardEventType.Moon);

        Dictionary<HallowDepthNodeInfo, HallowDepthConfig> sun = FacadeMgr.gameData
            .GetMapHallowsSave(MapId, CardEventType.Sun);
        foreach (var hallow in sun)
        {
            if (!isPlayer.Value)
            {
                HallowMagicalMgr.EffectTarget(this, hallow.Value.hallowId);
            }
        }

        foreach (var hallow in moon)
        {
            if (isPlayer.Value)
            {
                HallowMagicalMgr.EffectTarget(this, hallow.Value.hallowId);
            }
        }
    }

    /// <summary>
    /// Runs the rune's skill immediately, then records it as a buff of the rune's own buff type.
    /// </summary>
    public void CreateRuneBuff(SkillConfig skillConfig)
    {
        RuneSkillMgr.CreateRunSkill(this, skillConfig).Do();
        AddContantBuff(skillConfig, skillConfig.buffType);
    }

    GameObject battleLine;
    public double lashHat;
    public double lastMoveSpeed;
    public double lastSpd;
    private int stun;

    /// <summary>
    /// Shows or hides the battle line from parms[0], creating it once; dead characters and trap
    /// scenes are skipped, and the controlled character always shows its line.
    /// </summary>
    public void OnShowBattleLine(params object[] parms)
    {
        if (isDead)
        {
            return;
        }

        if (MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.Trap ||
            MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.TrapDefend)
        {
            return;
        }

        bool show = (bool)parms[0];
        if (battleLine == null)
        {
            battleLine = ResourceMgr.CreateObj(isPlayer.Value ? "Prefabs/PlayerBattleLine" : "Prefabs/EnemyBattleLine",
                null);
            battleLine.name = this.name + "line";
            battleLine.GetComponent<BattleLine>().cbc = this;
        }

        if (isCtrl.Value)
        {
            battleLine.gameObject.SetActive(true);
            return;
        }

        battleLine.gameObject.SetActive(show);
    }

    /// <summary>
    /// Heals an alive character by percent, or revives a dead one by undoing what Dead changed:
    /// collider, HUD, physics, navigation, saved speeds, animation, halo behaviours and control
    /// state.
    /// </summary>
    [ContextMenu("Relive")]
    public void Relive(float percent)
    {
        Destroy(ResourceMgr.CreateEffect("神圣治疗", transform), 2f);
        // For a living character the heal goes through ChangeHp, so cure and no-recover rules
        // apply.
        if (!isDead)
        {
            ChangeHp(-MAXHP * percent, GameTypes.HitTipType.Heal);
            AddAP(MAXAP * percent);
            return;
        }

        // Revived HP is written directly, for example percent 0.5 with MAXHP 200 gives 100,
        // bypassing cure factors and NoHpRecover.
        cc.isTrigger = false;
        tophud.gameObject.SetActive(true);
        isDead = false;
        Hp.Value = MAXHP * percent;
        AddAP(MAXAP * percent);
        if (!charData.noNav)
        {
            rig.useGravity = true;
            rig.isKinematic = false;
        }

        if (nav) nav.enabled = true;
        // Restores the movement and attack speeds saved in Dead.
        MOV.Value = lastMoveSpeed;
        SPD.Value = lastSpd;
        ani.SetBool(IsDead, false);
        ani.CrossFade("Seek", 0.1f);
        Controlling = 0;
        DoSepcailBehaviourSkills();
        // Only non-controlled characters get their behavior tree back.
        if (bt)
        {
            if (isCtrl.Value) bt.enabled = false;
            else bt.enabled = true;
        }

        stun = 0;
        isGod = 0;
        Controlling = 0;
        ani.SetBool(Stun, false);
        ani.SetInteger(SkillId, 0);
    }

    /// <summary>
    /// Death runs once; the isDead flag blocks repeats, and the Hp subscription, Kill and DirKill
    /// lead here.
    /// </summary>
    public void Dead()
    {
        if (isDead)
        {
            return;
        }

        // Resets animator speed so the death animation plays at normal rate regardless of SPD.
        ani.speed = 1;
        isDead = true;
        cc.isTrigger = true;
        if (!charData.noNav)
        {
            rig.useGravity = false;
            rig.isKinematic = true;
        }

        if (nav) nav.enabled = false;
        ShieldHp.Value = 0;
        ani.SetBool(IsDead, true);
        // cc becomes a trigger and the body kinematic, so corpses neither block nor fall.
        fsm.SetState("Dead");
        if (cycle != null)
        {
            cycle.SetActive(false);
        }

        if (battleLine) battleLine.SetActive(false);
        // Non-constant buffs are removed with their exit hooks; constant buffs stay.
        ClearBuffList();
        if (bt)
        {
            bt.enabled = false;
        }

        // Drops all HP listeners so no further HP callbacks reach them.
        OnHpChanged = null;

        if (!isPlayer.Value) FacadeMgr.BoardMessage(Commands.KillEnemy, this, this);
        else FacadeMgr.BoardMessage(Commands.CharacterDead, this, this);
        ShowDeadDialog();
        if (isPlayer != null)
        {
            if (!string.IsNullOrEmpty(charData.deathDes) && !isPlayer.Value)
            {
                ConditionMgr.LuaCommand(charData.deathDes, this);
            }

            if (isPlayer.Value && FacadeMgr.gameData != null)
            {
                FacadeMgr.gameData.DeadNum++;
            }
        }

        DoSpeicalBehaviourExit();
        DisposeAllOnDeadTimer();
        // MOV is saved then zeroed; SPD is only saved, and Relive restores both.
        lastMoveSpeed = MOV.Value;
        MOV.Value = 0;
        lastSpd = SPD.Value;
        // Non-boss enemies are deactivated 5 seconds after death.
        if (!isPlayer.Value && !isBoss) Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(x => gameObject.SetActive(false)).AddTo(this);
        if (IClickEnemy.CurrentHoverEnemy == gameObject)
        {
            IClickEnemy.CurrentHoverEnemy = null;
        }
    }

    /// <summary>
    /// Forces the FSM into Dead when the animator shows Seek, keeping logic and animation in step.
    /// </summary>
    public void CheckDeadState()
    {
        var curanimatorinfo = ani.GetCurrentAnimatorStateInfo(0);
        if (curanimatorinfo.IsName("Seek"))
        {
            fsm.SetState("Dead");
        }
    }

    /// <summary>
    /// Runs exit hooks for one-time behaviours, clears buffs and unregisters every message handler
    /// added in Init.
    /// </summary>
    private void OnDestroy()
    {
        ExitBattleOneTimeBehaviourSkill();
        ClearAllBuff();

        FacadeMgr.RemoveMessage(Commands.ShowBattleLine, this);
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
        FacadeMgr.RemoveMessage(Commands.OnEndBattle, this);
        FacadeMgr.RemoveMessage(Commands.OnUseProp, this);
        FacadeMgr.RemoveMessage(Commands.AimTogether, this);
        FacadeMgr.RemoveMessage(Commands.FreeAim, this);
        FacadeMgr.RemoveMessage(Commands.StartCtrlPlayerAutoBattle, this);
        info.OnLevelChanged = null;
        info.OnExpChanged = null;
    }

    #endregion

    /// <summary>
    /// Calls callback every time seconds until this object is destroyed; the callback is re-checked
    /// for null each tick.
    /// </summary>
    public void AddTimerToPlayer(float time = 1f, Action<CharacterBattleCtrl> callback = null)
    {
        Observable.Interval(TimeSpan.FromSeconds(time))
            .Subscribe(value =>
            {
                if (callback != null)
                {
                    callback(this);
                }
            })
            .AddTo(this);
    }

    /// <summary>
    /// Same as the float overload, but also stops when the timer GameObject is destroyed.
    /// </summary>
    public void AddTimerToPlayer(double time, Action<CharacterBattleCtrl> callback, GameObject timer)
    {
        Observable.Interval(TimeSpan.FromSeconds(time))
            .Subscribe(value =>
            {
                if (callback != null)
                {
                    callback(this);
                }
            })
            .AddTo(this).AddTo(timer);
    }

    /// <summary>
    /// Calls callback once right away and then every time seconds; the subscription is stored so
    /// DisposeAllOnDeadTimer can stop it on death.
    /// </summary>
    public void AddTimerToPlayerUntilDead(double time, Action callback)
    {
        if (callback != null)
        {
            callback();
        }

        var dis = Observable.Interval(TimeSpan.FromSeconds(time))
            .Subscribe(value =>
            {
                if (callback != null)
                {
                    callback();
                }
            })
            .AddTo(this);
        timer.Add(dis);
    }

    /// <summary>
    /// Disposes every stored death-bound timer.
    /// </summary>
    public void DisposeAllOnDeadTimer()
    {
        for (int i = 0; i < timer.Count; i++)
        {
            timer[i].Dispose();
        }
    }

    /// <summary>
    /// Sends the agent to pos unless navigation is off or a control effect is active while alive;
    /// nav is re-enabled first because DoStop disables it.
    /// </summary>
    public void DoNav(Vector3 pos)
    {
        if (charData.noNav)
        {
            return;
        }

        if (isContrlling && !isDead)
        {
            return;
        }

        OpenNav();

        if (nav.isOnNavMesh)
        {
            Vector3 curPos = pos;
            float checkArea = cc ? cc.radius : 1.5f;
            // Checks the other of layers 30 and 31; when a body of that layer overlaps the
            // destination within the capsule radius, the destination moves to that body's bound.
            int layerIndex = gameObject.layer == 30 ? 31 : 30;
            var result = Physics.OverlapSphere(pos, checkArea, 1 << layerIndex);
            if (result.Length != 0)
            {
                curPos = Utility.GetBoundByTarget(transform, result[0].transform);
            }

            nav.SetDestination(curPos);
        }
    }

    /// <summary>
    /// Stun is a counter so overlapping stuns need matching StopStun calls; for example two
    /// BeginStun and one StopStun leave the character stunned. Immune characters ignore both, and
    /// the dead are reset to zero.
    /// </summary>
    public void BeginStun()
    {
        if (!isDead)
        {
            if (immuneDisruption)
            {
                return;
            }

            stun++;
            if (stun > 0)
            {
                ani.SetBool(Stun, true);
                ani.SetInteger(SkillId, 1);
            }
        }
        else
        {
            stun = 0;
            ani.SetBool(Stun, false);
        }
    }

    /// <summary>
    /// Decrements the stun counter without going below zero and clears the animator stun flags once
    /// it reaches zero.
    /// </summary>
    public void StopStun()
    {
        if (!isDead)
        {
            if (immuneDisruption)
            {
                return;
            }

            stun--;
            if (stun <= 0)
            {
                stun = 0;
            }

            if (stun == 0)
            {
                ani.SetBool(Stun, false);
                ani.SetInteger(SkillId, 0);
            }
        }
        else
        {
            stun = 0;
            ani.SetBool(Stun, false);
        }
    }

    /// <summary>
    /// Stops movement by disabling the agent; DoNav and OpenNav turn it back on.
    /// </summary>
    public void DoStop()
    {
        if (charData.noNav)
        {
            return;
        }

        if (nav.enabled && !isDead)
        {
            nav.enabled = false;
        }
    }

    float smoothSpeed;
    private float currentSpeed;

    public void SeekAnimation()
    {
        if (charData.noNav)
        {
            return;
        }

        // Speed parameter is the squared ratio of velocity to agent speed; for example velocity 2
        // at speed 4 gives 0.25, not 0.5.
        smoothSpeed = nav.velocity.sqrMagnitude / (nav.speed * nav.speed);
        ani.SetFloat(Speed, smoothSpeed);
    }


    public void OpenNav()
    {
        if (nav && !nav.enabled)
        {
            nav.enabled = true;
        }
    }

    /// <summary>
    /// Shows a floating tip above the character; unless selfHide is set, non-controlled party
    /// members show nothing and the controlled character's tips are scaled by 0.85.
    /// </summary>
    public void ShowDamageTip(string tip, CharacterBattleCtrl from, CharacterBattleCtrl to, float duration,
        float scaler = 1, bool randomDir = true, bool selfHide = false)
    {
        if (transform == null)
        {
            return;
        }

        // With selfHide false, the early return hides tips on party members that are not
        // controlled.
        if (!selfHide)
        {
            if (isPlayer.Value && !isCtrl.Value)
            {
                scaler *= 0.6f;
                return;
            }
            else if (isCtrl.Value)
            {
                scaler *= 0.85f;
            }
        }

        MUIMgr.ShowHeadStateTip(tip, duration, transform, charData, isPlayer.Value, scaler, randomDir);
    }

    /// <summary>
    /// Same rules as ShowDamageTip, but the controlled character's tips are scaled by 0.75.
    /// </summary>
    public void ShowTip(string tip, float duration, float scaler = 1, bool randomDir = true, bool selfHide = false)
    {
        if (transform == null)
        {
            return;
        }

        if (!selfHide)
        {
            if (isPlayer.Value && !isCtrl.Value)
            {
                scaler *= 0.6f;
                return;
            }
            else if (isCtrl.Value)
            {
                scaler *= 0.75f;
            }
        }

        MUIMgr.ShowHeadStateTip(tip, duration, transform, charData, isPlayer.Value, scaler, randomDir);
    }

    public void AddForce(Vector3 force, ForceMode foreMode = ForceMode.Impulse)
    {
        rig.AddForce(force, foreMode);
    }

    /// <summary>
    /// Impulse explosion with an upwards modifier of 1, so targets are also lifted.
    /// </summary>
    public void AddExposionForce(float forcePower, Vector3 expPos, float radius)
    {
        rig.AddExplosionForce(forcePower, expPos, radius, 1f, ForceMode.Impulse);
    }

    /// <summary>
    /// Jumps toward pos, killing any running move or jump tween first; when a layer 8 collider lies
    /// in the way, the landing point becomes one capsule radius past the hit point along the jump
    /// direction.
    /// </summary>
    public void DoJump(Vector3 pos, float power, float duration)
    {
        if (jump != null)
        {
            jump.Kill();
        }

        Vector3 dir = pos - transform.position;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, dir.normalized, out hit, dir.magnitude, 1 << 8))
        {
            Vector3 direction = (hit.point - transform.position).normalized;
            jump = transform.DOJump(hit.point + direction * cc.radius, power, 1, duration);
            Debug.DrawLine(transform.position, hit.point, Color.red, 1f);
        }
        else jump = transform.DOJump(pos, power, 1, duration);
    }

    /// <summary>
    /// Point distance units ahead, or the first layer 8 hit in that direction if one is closer.
    /// </summary>
    public Vector3 ForwardPoint(float distance)
    {
        if (Physics.Raycast(transform.position, transform.forward, out var hit, distance, 1 << 8))
        {
            Debug.DrawLine(transform.position, transform.forward * distance, Color.green, 1f);
            return hit.point;
        }

        return transform.forward * distance + transform.position;
    }

    public void DoJumpDir(Vector3 pos, float power, float duration)
    {
        if (jump != null)
        {
            jump.Kill();
        }

        jump = transform.DOJump(pos, power, 1, duration);
    }

    /// <summary>
    /// Jumps forward by distance using the Rigidbody tween, stopping at layer 8 obstacles through
    /// ForwardPoint.
    /// </summary>
    public void DoJumpByDistance(float distance, float power, float duration)
    {
        if (jump != null)
        {
            jump.Kill();
        }

        jump = rig.DOJump(ForwardPoint(distance), power, 1, duration);
    }

    /// <summary>
    /// Moves the Rigidbody to pos with y forced to 0, replacing any running move or jump tween.
    /// </summary>
    public void DoMove(Vector3 pos, float time)
    {
        if (jump != null)
        {
            jump.Kill();
        }

        pos.y = 0;
        jump = rig.DOMove(pos, time);
    }

    public void DoMoveByDistance(float distance, float time)
    {
        if (jump != null)
        {
            jump.Kill();
        }

        DoMove(ForwardPoint(distance), time);
    }

    /// <summary>
    /// One tween slot shared by all jumps and moves, so starting one kills the previous.
    /// </summary>
    private Tween jump;
    public Tween rotation;

    /// <summary>
    /// Mouse ray against layers 10, 30 and 31; without a hit the point dis units ahead is returned.
    /// </summary>
    public Vector3 GetMousePos(float dis = 1)
    {
        var hit = Utility.ScreenPointToRay((1 << 10) | (1 << 30) | (1 << 31));
        if (hit.collider != null)
        {
            return hit.point;
        }

        return transform.position + transform.forward * dis;
    }

    public Vector3 GetMouseDir()
    {
        return Utility.Instance.GetMouseDir(transform, 1 << 25);
    }

    public void DoWarp(Vector3 pos)
    {
        if (nav)
        {
            this.nav.Warp(pos);
        }
    }

    public bool ContainBehaviour(int id)
    {
        return charData.behaviours.Contains(id);
    }

    /// <summary>
    /// Adds experience to each equipped skill prop, capping the input at 50 and doubling it when
    /// the prop's quality is below the defeated character's quality; for example 80 against a
    /// higher-quality foe gives 50 × 2 = 100.
    /// </summary>
    public void UpgrateEquipSkills(long Exp, CharacterData bekilled)
    {
        for (int i = 0; i < equipSkills.Count; i++)
        {
            int circle = 1;
            if (equipSkills[i].GetProp().quality < bekilled.battleInfo.Quality)
            {
                circle = 2;
            }

            if (Exp >= 50)
            {
                Exp = 50;
            }

            equipSkills[i].Exp += Mathf.CeilToInt(Exp * circle);
        }
    }

    /// <summary>
    /// Adds experience to each worn weapon scaled by 1.1 to the power of the quality difference,
    /// for example a foe two grades higher gives 1.21 × GiveEquipExp 10 = 12.1, rounded up to 13;
    /// exceptions are logged and swallowed, ending the loop early.
    /// </summary>
    public void UpGrateEquipWeapon(long Exp, CharacterData bekilled)
    {
        try
        {
            for (var i = 0; i < equips.Count; i++)
            {
                EquipData eq = FacadeMgr.gameData.GetEquip(equips[i]);
                PropConfig config = eq.GetProp();
                float circle = 0f; // 奖励倍数
                GameTypes.QualityType q = bekilled.battleInfo.Quality;
                int qv = (int)config.quality;
                int delta = (int)q - qv;
                // Foes three or more grades below the weapon give nothing; at two grades below the
                // factor is about 0.83.
                if (delta > -3)
                {
                    circle = Mathf.Pow(1.1f, (float)delta);
                    eq.Exp += Mathf.CeilToInt((float)bekilled.GiveEquipExp * circle);
                }
            }
        }
        catch (Exception)
        {
            Debug.Log("更新");
        }
    }

    public int GetSkillLv(string skillname)
    {
        if (skillLevels.ContainsKey(skillname))
        {
            return skillLevels[skillname];
        }

        return 1;
    }

    /// <summary>
    /// Builds the skill list once (only while skills is null) from info.EquipsSkills, taking levels
    /// and slots from owned skill props, and starts the cooldown and AP-regeneration intervals.
    /// </summary>
    public void InitSkillInfo()
    {
        if (skills == null)
        {
            skillLevels.Clear();
            skills = new List<BattleSkillTimer>();
            condtions = new Dictionary<string, CharacterData.SpeicalSkillConditions>();

            for (var i = 0; i < info.EquipsSkills.Count; i++)
            {
                var ec = info.EquipsSkills[i];
                var lv = 0;
                // Without a matching prop the slot defaults to the index minus one and the level
                // stays 0 until the config level raises it.
                var slot = i - 1;
                foreach (var prop in FacadeMgr.gameData.props)
                {
                    var equip = prop.Value;
                    var configure = prop.Value.GetProp();
                    // Only skill-type props owned by this character with the same skill name
                    // count; each match also joins equipSkills for UpgrateEquipSkills.
                    if (configure.propfuc == GameTypes.PropFuc.技能
                        && equip.ownerId == charData.Cid && configure.skillname.Equals(ec.skillName))
                    {
                        lv = equip.Lv;
                        slot = equip.slot;
                        equipSkills.Add(prop.Value);
                    }
                }

                // The first occurrence takes the higher of prop level and config level; a repeated
                // name overwrites with the prop level only.
                if (!skillLevels.ContainsKey(ec.skillName))
                {
                    if (ec.level > lv)
                    {
                        lv = ec.level;
                    }

                    skillLevels.Add(ec.skillName, lv);
                }
                else
                {
                    skillLevels[ec.skillName] = lv;
                }

                BattleSkillTimer bst = new BattleSkillTimer(ec.skillName, lv, this);
                // For players, every slot after the first can be locked through
                // charData.GetLockTrigger.
                if (isPlayer.Value && i >= 1)
                {
                    bst.CanDo = !charData.GetLockTrigger(slot);
                }

                skills.Add(bst);
                // condtions.Add needs each skill name to appear only once in info.EquipsSkills.
                condtions.Add(ec.skillName, ec);
            }

            // Every 0.2 seconds, while the battle runs and the character lives, each skill timer
            // advances with the clamped CDFactor; after the fight finishes only trap scenes keep
            // ticking.
            Observable.Interval(TimeSpan.FromSeconds(0.2f)).Subscribe(time =>
            {
                if (!startBattle)
                {
                    return;
                }

                if (isDead)
                {
                    return;
                }

                if (isFightFinish && MonoSingleton<SimBattle>.Instance.BattleSceneType != BattleSceneType.Trap)
                {
                    return;
                }

                for (int i = 0; i < skills.Count; i++)
                {
                    skills[i].SetTime(UnityEngine.Time.time, Mathf.Clamp01((float)CDFactor));
                }
            }).AddTo(this);

            // Every second adds APR to AP, capped at MAXAP; negative APR is ignored.
            Observable.Interval(TimeSpan.FromSeconds(1f)).Subscribe(time =>
            {
                if (!startBattle)
                {
                    return;
                }

                if (isDead)
                {
                    return;
                }

                if (isFightFinish)
                {
                    return;
                }

                if (APR >= 0)
                {
                    AP.Value += APR;
                    if (AP.Value > MAXAP)
                    {
                        AP.Value = MAXAP;
                    }
                }

                // Skill test mode forces full cooldown factor and huge AP regeneration.
                if (MonoSingleton<SimBattle>.Instance.SkillTestMode)
                {
                    CDFactor = 1;
                    APR = 1000;
                }
            }).AddTo(this);
        }
    }

    /// <summary>
    /// Alias for PlayerSkilling.
    /// </summary>
    public bool Attacking
    {
        get => PlayerSkilling;
        set => PlayerSkilling = value;
    }

    /// <summary>
    /// Casts a given skill subject to gates in order: alive, SPR above 0, dead-friend skills not
    /// aimed at the other side, enough AP unless NoCostAP, and a ready timer; then the trigger type
    /// decides how it starts.
    /// </summary>
    public void DoTargetAttack(BattleSkillTimer bst, Action callback = null)
    {
        if (isDead)
        {
            return;
        }

        if (SPR <= 0f)
        {
            return;
        }

        SkillGroupConfig sgc = bst.config;
        var curanimatorinfo = ani.GetCurrentAnimatorStateInfo(0);
        // Dead-friend skills cannot be cast while the target is on another layer.
        if (sgc.findMode == FindMode.DeadFriend && target != null && target.layer != gameObject.layer)
        {
            return;
        }

        // wantFire records the attempted skill even if a later gate refuses it.
        wantFire = sgc;

        if (!NoCostAP && !IsApEnough(bst))
        {
            return;
        }

        if (!bst.canActive)
        {
            return;
        }

        WantAttack = true;

        Debug.LogError($"{Localization.Get(90109)}{sgc.Name}");
        if (sgc.triggerType == SkillTriggerType.DirectionTrigger)
        {
            CheckTarget(sgc);
            DoAttackAction(bst, sgc, true, callback);
        }
        else if (sgc.triggerType == SkillTriggerType.DirectionTriggerWhenNoControlling)
        {
            if (isContrlling)
            {
                return;
            }

            CheckTarget(sgc);
            DoAttackAction(bst, sgc, true, callback);
        }
        else if (sgc.triggerType == SkillTriggerType.MouseTrigger)
        {
            Debug.LogError($"{Localization.Get(90109)}{sgc.Name}");
            if (PlayerSkilling || isContrlling)
            {
                return;
            }

            CheckTarget(sgc);
            // isNormalAttacking here is whatever the last DoTargetAttack(int) call left; a normal
            // attack starts only from the Seek state when no attack is running, and does not set
            // PlayerSkilling.
            if (isNormalAttacking)
            {
                ani.SetInteger("Seed", UnityEngine.Random.Range(0, 3));
                if (!normalAttacking && !Attacking && curanimatorinfo.IsName("Seek"))
                {
                    DoAttackAction(bst, sgc, false, callback);
                    normalAttacking = true;
                }
            }
            else
            {
                DoAttackAction(bst, sgc, true, callback);
            }
        }
    }

    public bool isLockingTarget;

    private bool isNormalAttacking;
    public bool normalAttacking;


    public bool PlayerSkilling;
    List<SkillGroupConfig> propSkills;

    SkillGroupConfig wantFire;

    /// <summary>
    /// Lead aim: estimates the projectile's flight time and aims where the enemy will be if it
    /// keeps moving along its forward; for example 20 units at speed 20 takes 1 second, so an enemy
    /// moving 3 units per second is led by 3 units. The result is flattened to the ground plane.
    /// </summary>
    public Vector3 GetPlayerAimDirection(Transform player, Transform enemy, float arrowSpeed, float enemySpeed)
    {
        float timeToReachTarget = Vector3.Distance(enemy.position, player.position) / arrowSpeed;
        Vector3 targetPosition = enemy.position + (enemy.forward * enemySpeed * timeToReachTarget);
        Vector3 aimDirection = targetPosition - player.position;
        aimDirection = Vector3.ProjectOnPlane(aimDirection, Vector3.up);
        return aimDirection.normalized;
    }

    /// <summary>
    /// Projectile speed used for lead aim; values of 5 or below are replaced by 20 and stored, so
    /// setting 3 reads back as 20.
    /// </summary>
    public float TraceSpeed
    {
        get
        {
            if (traceSpeed <= 5)
            {
                traceSpeed = 20;
            }

            return traceSpeed;
        }
        set { traceSpeed = value; }
    }

    /// <summary>
    /// Turns toward the lead-aim point unless the current skill controls its own facing; targets
    /// without a NavMeshAgent are not led.
    /// </summary>
    public void PreLookTarget()
    {
        if (currentSendSkill != null)
        {
            if (currentSendSkill.NoAutoLookRotation)
            {
                return;
            }

            if (currentSendSkill.changeHeadDir)
            {
                return;
            }

            if (currentSendSkill.FollowPlayerMouse)
            {
                return;
            }
        }

        if (this.target != null && this.target.GetComponent<CharacterBattleCtrl>().nav != null)
        {
            transform.rotation = Quaternion.LookRotation(
                GetPlayerAimDirection(transform, this.target.transform, this.TraceSpeed,
                    target.GetComponent<NavMeshAgent>()
                        .velocity.magnitude));
        }
    }

    float traceSpeed;
    private float attackFactor;

    /// <summary>
    /// Casts the skill at actionIndex, where 0 is the normal attack; the normal attack skips the
    /// SPR check, and out-of-range indexes do nothing.
    /// </summary>
    public void DoTargetAttack(int actionIndex = 0)
    {
        isNormalAttacking = actionIndex == 0;

        if (isDead)
        {
            return;
        }

        if (SPR <= 0f && actionIndex != 0)
        {
            return;
        }

        if (actionIndex >= skills.Count || actionIndex < 0)
        {
            return;
        }

        var bst = skills[actionIndex];
        SkillGroupConfig sgc = bst.config;
        var curanimatorinfo = ani.GetCurrentAnimatorStateInfo(0);
        wantFire = sgc;

        if (!NoCostAP && !IsApEnough(bst))
        {
            return;
        }

        if (!bst.canActive)
        {
            return;
        }
        WantAttack = true;

        if (sgc.triggerType == SkillTriggerType.DirectionTrigger)
        {
            CheckTarget(sgc);
            DoAttackAction(bst, sgc, true);
            // Casting the skill named 镇定 also clears all debuffs.
            if (sgc.Name.Equals(MessageEnum.镇定.ToString()))
            {
                RemoveAllDebuff();
            }
        }
        else if (sgc.triggerType == SkillTriggerType.DirectionTriggerWhenNoControlling)
        {
            // Besides control effects, a positive stun counter also blocks these skills.
            if (isContrlling | stun > 0)
            {
                return;
            }

            CheckTarget(sgc);
            DoAttackAction(bst, sgc, true);
        }
        else if (sgc.triggerType == SkillTriggerType.MouseTrigger)
        {
            if (PlayerSkilling | isContrlling | stun > 0)
            {
                return;
            }

            CheckTarget(sgc);
            if (isNormalAttacking)
            {
                ani.SetInteger("Seed", UnityEngine.Random.Range(0, 3));
                if (!normalAttacking && !Attacking && curanimatorinfo.IsName("Seek"))
                {
                    DoAttackAction(bst, sgc, false);
                    normalAttacking = true;
                }
            }
            else
            {
                // A non-normal mouse skill marks the character as attacking and clears
                // normalAttacking.
                DoAttackAction(bst, sgc, true);
                Attacking = true;
                normalAttacking = false;
            }
        }
    }

    /// <summary>
    /// Builds the list of equipped prop skills once (skipping god props and empty names), then runs
    /// each one's Lua command and the normal-attack behaviours on every call.
    /// </summary>
    public void DoAllPropSkills()
    {
        if (propSkills == null)
        {
            propSkills = new List<SkillGroupConfig>();
            charData.GetEquips().ForEach(prop =>
            {
                if (prop != null)
                {
                    var propConfig = prop.GetProp();
                    string equip = propConfig.skillname;
                    if (!string.IsNullOrEmpty(equip) && !propConfig.isGodProp)
                    {
                        propSkills.Add(SkillGroupConfig.GetConfig(equip));
                    }
                }
            });
        }

        foreach (var skill in propSkills)
        {
            ConditionMgr.LuaCommand(skill.specialLuaCommand, this, skill);
        }

        DoNomallAttackBehaviourSkills();
    }

    /// <summary>
    /// Runs NormalBattleAction behaviour Lua functions; trap scenes skip them.
    /// </summary>
    public void DoNomallAttackBehaviourSkills()
    {
        if (MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.Trap)
        {
            return;
        }

        foreach (var bh in behaviourSkills)
        {
            if (bh.BehaviourActionType == BehaviourActionType.NormalBattleAction)
            {
                LuaSumlator.GetFunction(bh.specialSkill)?.Invoke(this);
            }
        }
    }
    /// <summary>
    /// 释放技能时
    /// </summary>
    public void DoCastSkillBehaviourSkills()
    {
        // Runs DoSkillAdditional behaviours whenever a non-normal skill is activated; trap scenes
        // skip them.
        if (MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.Trap)
        {
            return;
        }

        foreach (var bh in behaviourSkills)
        {
            if (bh.BehaviourActionType == BehaviourActionType.DoSkillAdditional)
            {
                LuaSumlator.GetFunction(bh.specialSkill)?.Invoke(this);
            }
        }
    }

    /// <summary>
    /// Waits delay, then calls callback times times, waiting skipTime before each; for example
    /// delay 1, skip 0.5 and 3 times fire at 1.5, 2.0 and 2.5 seconds.
    /// </summary>
    public void TimerDo(float delay, float skipTime, int times, Action callback)
    {
        StartCoroutine(TimerDoCo(delay, skipTime, times, callback));
    }

    IEnumerator TimerDoCo(float delay, float skipTime, int times, Action callback)
    {
        yield return new WaitForSeconds(delay);
        for (var i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(skipTime);
            if (callback != null)
            {
                callback();
            }
        }

        yield return 0;
    }

    /// <summary>
    /// Retargets with the skill's find mode; a null result clears the target unless it is locked.
    /// </summary>
    void CheckTarget(SkillGroupConfig sgc)
    {
        SetTarget(TragetFinder.SeekTarget(sgc.findMode, gameObject, sgc));
    }


    /// <summary>
    /// Starts a chosen skill: plays its animation or applies the reflection buff, turns the
    /// character, pays AP and starts the cooldown, records the skill, and sets follow behaviour; in
    /// non-trap scenes nothing happens after the game is finished.
    /// </summary>
    private void DoAttackAction(BattleSkillTimer bst, SkillGroupConfig sgc, bool hasPlayerSkilling,
        Action callback = null)
    {
        if (MonoSingleton<SimBattle>.Instance.BattleSceneType != BattleSceneType.Trap &&
            MonoSingleton<SimBattle>.Instance.gameIsFinish)
        {
            return;
        }

        // The reflection skill adds its buff by name instead of changing FSM or animation state.
        if (!sgc.Name.Equals(reflectionSkillName))
        {
            fsm.SetState("Attack");
            ani.SetInteger("SkillId", sgc.stateSkillParm);
            if (hasPlayerSkilling)
            {
                PlayerSkilling = true;
            }

            // stateSkillParm 1 marks the normal attack: it plays "A" (or "B" with OpenGodEye) plus
            // Seed + 1, so Seed 0..2 picks clips 1..3, and switches to chasing the enemy.
            if (sgc.stateSkillParm != 1)
            {
                ani.Play(sgc.Name);
            }
            else
            {
                ani.Play((OpenGodEye ? "B" : "A") + (ani.GetInteger("Seed") + 1));
                behaviourType = PlayerBehaviourType.MoveToEnemy;
            }
        }
        else
        {
            AddBattleBuff(reflectionSkillName);
        }


        if (!sgc.NoAutoLookRotation)
        {
            LookAtTarget();
        }

        if (sgc.FollowPlayerMouse && isCtrl.Value)
        {
            LookAtMousePos();
        }

        // ActiveSkill must run here so AP and cooldown are paid exactly once per started cast.
        ActiveSkill(bst);
        currentSendSkill = sgc;
        ShowBattleDialog();
        lastPressPoint = transform.position;
        // ContinueFollowAttack keeps chasing; when moving to a point without a target it first
        // finds one and aims lastPressPoint at it.
        if (bst.config.onFinishDo == OnFinishDo.ContinueFollowAttack)
        {
            if ((behaviourType == PlayerBehaviourType.MoveToPoint) && this.target == null)
            {
                SetTarget(TragetFinder.SeekTarget(sgc.findMode, gameObject, sgc));
                if (this.target != null)
                {
                    lastPressPoint = targetPos;
                }
            }
            
            behaviourType = PlayerBehaviourType.MoveToEnemy;
        }

        if (bst.config.onFinishDo == OnFinishDo.StopFollowAttack)
        {
            behaviourType = PlayerBehaviourType.StopDoDefend;
        }

        // The callback runs synchronously, after the cast has been started.
        if (callback != null)
        {
            callback();
        }
    }

    public void Stop()
    {
        behaviourType = PlayerBehaviourType.StopDoDefend;
    }

    /// <summary>
    /// Pushes every other collider on layer 31 (the only bit set in int.MinValue) within 15 units
    /// away to a point 15 units further out, snapped onto the NavMesh within 15 units.
    /// </summary>
    public void EscapeFromMe()
    {
        var cs = Physics.OverlapSphere(transform.position, 15, int.MinValue);
        if (cs.Length != 0)
        {
            foreach (var c in cs)
            {
                if (c.gameObject != gameObject)
                {
                    Transform target1 = c.transform;
                    Vector3 escapePosition = CalculateEscapePosition(target1.position, transform.position);


                    var ta = c.GetComponent<CharacterBattleCtrl>();
                    if (ta.nav != null && NavMesh.SamplePosition(escapePosition, out var hit, 15, NavMesh.AllAreas))
                    {
                        ta.lastPressPoint = hit.position;
                        ta.DoNav(hit.position);
                        Debug.DrawLine(target1.position, hit.position, Color.cyan, 2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Point escapeDistance beyond the target on the line from the player; for example target
    /// (5,0,0) and player at the origin gives (20,0,0).
    /// </summary>
    Vector3 CalculateEscapePosition(Vector3 targetPosition, Vector3 playerPosition)
    {
        Vector3 directionToTarget = (targetPosition - playerPosition).normalized;
        float escapeDistance = 15;
        return targetPosition + directionToTarget * escapeDistance;
    }
    
    public void CloseMe()
    {
        FacadeMgr.BoardMessage(Commands.SelectExceptT, this);

        FacadeMgr.BoardMessage(Commands.DoNavMove, this, transform.position);
    }

    public void LookAtMousePos()
    {
        transform.rotation = Quaternion.LookRotation(GetMouseDir());
    }

    /// <summary>
    /// Faces the target on the ground plane; a target at the same horizontal spot gives a zero
    /// vector and is ignored.
    /// </summary>
    public void LookAtTarget()
    {
        if (this.target != null)
        {
            var look = Vector3.ProjectOnPlane(this.target.transform.position - transform.position, Vector3.up)
                .normalized;
            if (look == Vector3.zero)
            {
                return;
            }

            transform.rotation = Quaternion.LookRotation(look);
        }
    }

    /// <summary>
    /// Direction is from pos to the target, not from this character; a zero direction is ignored.
    /// </summary>
    public void LookAtPos(Vector3 pos)
    {
        var look = Vector3.ProjectOnPlane(this.target.transform.position - pos, Vector3.up).normalized;
        if (look.sqrMagnitude < 0.1)
        {
            return;
        }

        transform.rotation = Quaternion.LookRotation(look);
    }

    /// <summary>
    /// Casts a god skill: checks alive, AP against GetApCost at the skill level and the timer,
    /// deducts sgc.costAP directly (so APCostDecresePercent and NoCostAP do not apply), turns,
    /// finds a target if needed and runs the skill's Lua command.
    /// </summary>
    public void DoGodSkill(BattleSkillTimer bst, SkillGroupConfig sgc)
    {
        Debug.Log(Localization.Get(90111));
        if (isDead)
        {
            return;
        }

        if (AP.Value < sgc.GetApCost(bst.level))
        {
            return;
        }

        if (!bst.canActive)
        {
            return;
        }

        bst.Active();
        AP.Value -= sgc.costAP;

        if (!sgc.NoAutoLookRotation)
        {
            LookAtTarget();
        }

        if (sgc.FollowPlayerMouse && isCtrl.Value)
        {
            LookAtMousePos();
        }

        ResetNearTarget();
        ConditionMgr.LuaCommand(sgc.specialLuaCommand, this, sgc);
    }

    /// <summary>
    /// Only fills an empty target, with the nearest enemy, and aims lastPressPoint at it.
    /// </summary>
    public void ResetNearTarget()
    {
        if (target == null)
        {
            SetTarget(TragetFinder.SeekTarget(FindMode.NearEnemy, gameObject, null));
            if (target != null)
            {
                lastPressPoint = targetPos;
            }
        }
    }

    public Vector3 GetRrojectionPos(Vector3 pos)
    {
        return Vector3.Project(pos, transform.up);
    }

    public float GetDistanceByMovePos(Vector3 pos)
    {
        return GetProjectionDistance(transform.position, pos);
    }

    /// <summary>
    /// Horizontal distance with heights removed; for example (0,5,0) and (3,0,4) are 5 apart.
    /// </summary>
    public float GetProjectionDistance(Vector3 left, Vector3 right)
    {
        Vector3 lp = Vector3.ProjectOnPlane(left, Vector3.up);
        Vector3 rp = Vector3.ProjectOnPlane(right, Vector3.up);
        return Vector3.Distance(lp, rp);
    }

    public float GetDistanceByTarget()
    {
        if (target == null)
        {
            return 0f;
        }

        return GetProjectionDistance(target.transform.position, transform.position);
    }

    /// <summary>
    /// Requires a non-null target; measures to the target's bound rather than its centre.
    /// </summary>
    public float GetDistanceFromTargetBound()
    {
        return GetProjectionDistance(Utility.GetBoundByTarget(transform, target.transform), transform.position);
    }

    public Vector3 GetPosByTargetBound()
    {
        return Utility.GetBoundByTarget(transform, target.transform);
    }


    /// <summary>
    /// Ready, unlocked skills the character can afford that are in range of the target's bound and
    /// whose tag matches per Utility.BinaryEnum; an empty target yields an empty list.
    /// </summary>
    public List<BattleSkillTimer> GetSkillByType(AISkillTag tag)
    {
        var temp = new List<BattleSkillTimer>();
        foreach (var skill in skills)
        {
            if (skill.canActive && skill.CanDo && !(SkillAPCost(skill) > AP.Value) && target != null)
            {
                var distance = GetDistanceFromTargetBound();
                if (skill.config.prepareDistance >= distance && Utility.BinaryEnum((int)skill.config.tag, tag))
                {
                    temp.Add(skill);
                }
            }
        }

        return temp;
    }

    /// <summary>
    /// Like GetSkillByType(tag), but only DirectionTrigger skills, which can be cast while
    /// controlled.
    /// </summary>
    public List<BattleSkillTimer> GetSkillByTypeCanTriggerInControlling(AISkillTag tag)
    {
        var temp = new List<BattleSkillTimer>();
        foreach (var skill in skills)
        {
            if (skill.canActive && skill.CanDo && !(SkillAPCost(skill) > AP.Value) && target != null)
            {
                var distance = GetDistanceFromTargetBound();
                if (skill.config.prepareDistance >= distance &&
                    (skill.config.triggerType == SkillTriggerType.DirectionTrigger) &&
                    Utility.BinaryEnum((int)skill.config.tag, tag))
                {
                    temp.Add(skill);
                }
            }
        }

        return temp;
    }

    /// <summary>
    /// Ready, affordable skills in range of the target's bound, any tag; needs a non-null target
    /// when any skill is ready.
    /// </summary>
    public List<BattleSkillTimer> GetSkillByType()
    {
        var temp = new List<BattleSkillTimer>();
        foreach (var skill in skills)
        {
            if (skill.canActive && skill.CanDo && IsApEnough(skill))
            {
                var distance = GetDistanceFromTargetBound();
                if (skill.config.prepareDistance >= distance)
                {
                    temp.Add(skill);
                }
            }
        }

        return temp;
    }

    public bool IsApEnough(BattleSkillTimer bst)
    {
        return SkillAPCost(bst) <= AP.Value;
    }

    private List<WarningArea.DangerPoints> dangerPoints = new List<WarningArea.DangerPoints>();

    public bool NoCostAP;
    public bool OpenGodEye;
    public bool AttackBack;
    public double AttackBackAddFactor;
    public bool NoShield;
    public bool NoCritical;

    /// <summary>
    /// True when every skill is tagged NormalAttack, including when there are no skills.
    /// </summary>
    public bool OnlyNormalAttack()
    {
        var temp = new List<BattleSkillTimer>();
        foreach (var skill in skills)
        {
            if (skill.config.tag != AISkillTag.NormalAttack)
            {
                temp.Add(skill);
            }
        }

        return temp.Count == 0;
    }

    /// <summary>
    /// Rebuilds fireSkills from ready, affordable skills whose config condition and Lua trigger
    /// condition pass; the normal attack ignores range and the SPR limit, and needs a non-null
    /// target.
    /// </summary>
    public void FiltedSkills(bool excludeNormalAttack = false)
    {
        fireSkills.Clear();
        this.skills.ForEach(skill =>
        {
            float distance = GetDistanceByMovePos(target.transform.position);

            var myskill = skill.config;
            AISkillTag aiTag = skill.config.tag;
            // The normal attack is identified by stateSkillParm 1.
            if (excludeNormalAttack && myskill.stateSkillParm == 1)
            {
                //排除普通攻击
                return;
            }

            // Non-normal skills need SPR above 0.5.
            if (myskill.stateSkillParm != 1 && SPR <= 0.5f)
            {
                return;
            }

            if (skill.CanDo && skill.canActive && IsApEnough(skill) &&
                skill.config.GetCodintion(this, skill))
            {
                // An empty triggerCondition counts as passing.
                string cds = condtions[skill.config.Name].triggerCondition;
                if (string.IsNullOrEmpty(cds) || ConditionMgr.LuaCommand(cds, this))
                {
                    // Range uses the horizontal distance to the target's position, not its bound.
                    if (skill.config.prepareDistance >= distance || myskill.stateSkillParm == 1)
                    {
                        fireSkills.Add(skill);
                    }
                }
            }
        });
    }


    /// <summary>
    /// True when a live target exists, no control effect or running skill blocks, and at least one
    /// skill passes FiltedSkills.
    /// </summary>
    public bool CanAtack(bool excludeNormalAttack = false)
    {
        if (target == null)
        {
            return false;
        }

        if (isContrlling)
        {
            return false;
        }

        if (PlayerSkilling)
        {
            return false;
        }


        FiltedSkills(excludeNormalAttack);

        if (fireSkills.Count > 0)
        {
            // Sorts longest-range skills first, then higher useWeight, so index 0 is the preferred
            // pick.
            fireSkills = fireSkills.OrderByDescending(x => x.config.prepareDistance).ThenByDescending(
                x => x.config.useWeight).ToList();
        }

        return fireSkills.Count > 0;
    }

    /// <summary>
    /// Counts BattleInfo components within distance whose Layer differs from this character's.
    /// </summary>
    public int CheckNearAttack(float distance)
    {
        var cd = Physics.OverlapSphere(transform.position, distance);
        List<BattleInfo> bats = new List<BattleInfo>();
        for (var i = 0; i < cd.Length; i++)
        {
            var bi = cd[i].GetComponentInChildren<BattleInfo>();
            if (bi != null && bi.Layer != gameObject.layer)
            {
                bats.Add(bi);
            }
        }

        var count = bats.Count;
        Debug.Log(Localization.Get(90112) + count);
        return count;
    }

    /// <summary>
    /// Counts colliders of the other of layers 30 and 31 within distance.
    /// </summary>
    public int CheckNearEnemy(float distance)
    {
        int layermask = (gameObject.layer == 31 ? 30 : 31);
        var cd = Physics.OverlapSphere(transform.position, distance, 1 << layermask);
        return cd.Length;
    }

    public bool CheckHpRate(float rate = 0.3f)
    {
        return DeathRate <= rate;
    }


    /// <summary>
    /// Picks from fireSkills: at SPR 0.9 or more players pick at random and enemies pick at random
    /// half the time, otherwise index 0 is used.
    /// </summary>
    public void DoAttack()
    {
        if (isDead)
        {
            return;
        }

        int seekPointer = 0;
        if (SPR >= 0.9f)
        {
            if (!isPlayer.Value)
            {
                if (Utility.Roll(0.5f))
                {
                    seekPointer = UnityEngine.Random.Range(0, fireSkills.Count);
                }
                else
                {
                    seekPointer = 0;
                }
            }
            else
            {
                seekPointer = UnityEngine.Random.Range(0, fireSkills.Count);
            }
        }

        DoAnimatinoLogical(seekPointer);
    }

    /// <summary>
    /// Behavior-tree attack always uses the first filtered skill, and needs SPR of at least 0.5.
    /// </summary>
    public void DoBtAttack()
    {
        if (isDead)
        {
            return;
        }

        if (SPR < 0.5f)
        {
            return;
        }

        if (fireSkills.Count > 0)
        {
            DoAnimatinoLogical(0);
        }
    }

    /// <summary>
    /// Clones the incoming projectile as this character's own, sends it back at the original
    /// shooter (flipping its facing for target-tracking projectiles), rewrites the hit info to this
    /// side, then destroys the original.
    /// </summary>
    public void ReflectionAttack(GameObject fly)
    {
        if (fly == null)
        {
            return;
        }

        ProjectileMover sourceProj = fly.GetComponentInChildren<ProjectileMover>();

        GameObject rethowFly = UnityEngine.Object.Instantiate(fly);
        ProjectileMover rm = rethowFly.GetComponentInChildren<ProjectileMover>();


        HitDetect hm = rethowFly.GetComponentInChildren<HitDetect>();
        if (rm != null)
        {
            rm.cbc = this;

            rm.target = sourceProj.cbc.gameObject;

            if (sourceProj.trackType == FlyTrackType.Target)
            {
                rethowFly.transform.forward = -fly.transform.forward;
            }

            if (hm.bi)
            {
                hm.bi.from = gameObject;
                hm.bi.Layer = gameObject.layer;
                hm.bi.isReflection = false;
            }
        }

        UnityEngine.Object.Destroy(fly);
    }

    /// <summary>
    /// Plays the skill at seekPointer from fireSkills, paying AP and cooldown through ActiveSkill,
    /// then empties fireSkills so the next pick starts from a fresh filter.
    /// </summary>
    void DoAnimatinoLogical(int seekPointer)
    {
        if (fireSkills.Count <= seekPointer)
        {
            return;
        }

        var bst = fireSkills[seekPointer];
        var sgc = bst.config;
        var curanimatorinfo = ani.GetCurrentAnimatorStateInfo(0);
        CheckTarget(bst.config);
        ani.SetInteger(SkillId, sgc.stateSkillParm);
        ActiveSkill(bst);

        PlayerSkilling = true;
        if (sgc.stateSkillParm != 1)
        {
            ani.SetInteger(Seed, 0);
            ani.Play(sgc.Name);
        }
        else
        {
            // Random.Range(1, 4) gives 1..3, matching the A1..A3 or B1..B3 clip names.
            int seed = UnityEngine.Random.Range(1, 4);
            ani.SetInteger(Seed, seed);
            string animatorName = (OpenGodEye ? "B" : "A") + seed.ToString();
            ani.Play(animatorName);
        }

        ShowBattleDialog();
        fireSkills.Clear();
    }

    /// <summary>
    /// Runs cast behaviours for non-normal skills, deducts the discounted AP cost unless NoCostAP,
    /// refunds part of it through AddAP when AttackRecoverAP is on, and starts the timer; for
    /// example cost 20 with factor 0.25 returns 5.
    /// </summary>
    public void ActiveSkill(BattleSkillTimer bst)
    {
        if (bst.config.stateSkillParm != 1)
        {
            DoCastSkillBehaviourSkills();
        }

        if (!NoCostAP)
        {
            var apcost = SkillAPCost(bst);
            AP.Value -= apcost;
            if (AttackRecoverAP)
            {
                AddAP(apcost * AttackRecoverAPFactor);
            }
        }

        bst.Active();
    }

    public double APCostDecresePercent;

    /// <summary>
    /// Cost times 1 - APCostDecresePercent clamped into 0..1; for example 40 at 0.25 costs 30, a
    /// percent above 1 makes it free and a negative one leaves it at full cost.
    /// </summary>
    public double SkillAPCost(BattleSkillTimer bst)
    {
        var percen = 1 - APCostDecresePercent;
        return (float)bst.config.GetApCost(bst.level) * Mathf.Clamp01((float)percen);
    }

    /// <summary>
    /// Debuffs whose skill is not marked IsConst.
    /// </summary>
    public List<BuffData> GetDebuff()
    {
        var debu = new List<BuffData>();
        foreach (var buff in mybuffs.Values)
        {
            if (buff.skill.IsDebuff && !buff.skill.IsConst)
            {
                debu.Add(buff);
            }
        }

        return debu;
    }

    /// <summary>
    /// Removes whichever debuff GetDebuff lists first.
    /// </summary>
    public void RemoveOneDebuff()
    {
        var debu = GetDebuff();
        if (debu.Count > 0)
        {
            RemoveBuff(debu[0]);
        }
    }

    /// <summary>
    /// Removes every non-constant debuff, running each exit hook.
    /// </summary>
    public void RemoveAllDebuff()
    {
        var debu = GetDebuff();
        for (int i = 0; i < debu.Count; i++)
        {
            RemoveBuff(debu[i]);
        }
    }

    /// <summary>
    /// Shields stack; NoShield blocks new shields only.
    /// </summary>
    public void AddShield(double shield)
    {
        if (NoShield)
        {
            return;
        }

        ShieldHp.Value += shield;
    }

    /// <summary>
    /// Living characters on the same side, including this one.
    /// </summary>
    public List<CharacterBattleCtrl> GetFriends()
    {
        List<CharacterBattleCtrl> friends = new List<CharacterBattleCtrl>();
        if (isPlayer.Value)
        {
            foreach (var character in MonoSingleton<SimBattle>.Instance.players)
            {
                var characterCtrl = character.GetComponent<CharacterBattleCtrl>();

                if (!characterCtrl.isDead) friends.Add(characterCtrl);
            }
        }
        else
        {
            foreach (var character in MonoSingleton<SimBattle>.Instance.enemys)
            {
                var characterCtrl = character.GetComponent<CharacterBattleCtrl>();

                if (!characterCtrl.isDead) friends.Add(characterCtrl);
            }
        }

        return friends;
    }

    /// <summary>
    /// Living same-side characters whose DeathRate is at or below hprate.
    /// </summary>
    public List<CharacterBattleCtrl> GetHpLowerFriends(float hprate)
    {
        List<CharacterBattleCtrl> friends = new List<CharacterBattleCtrl>();
        if (isPlayer.Value)
        {
            foreach (var character in MonoSingleton<SimBattle>.Instance.players)
            {
                var characterCtrl = character.GetComponent<CharacterBattleCtrl>();

                if (!characterCtrl.isDead && !(characterCtrl.DeathRate > hprate))
                    friends.Add(characterCtrl);
            }
        }
        else
        {
            foreach (var character in MonoSingleton<SimBattle>.Instance.enemys)
            {
                var characterCtrl = character.GetComponent<CharacterBattleCtrl>();

                if (!characterCtrl.isDead && !(characterCtrl.DeathRate > hprate))
                    friends.Add(characterCtrl);
            }
        }

        return friends;
    }

    /// <summary>
    /// Returns the living same-side character with the lowest DeathRate below 1; when none is below
    /// 1 the first list entry is returned, whether alive or not, and an empty list throws from
    /// First.
    /// </summary>
    public CharacterBattleCtrl GetHpLowesetFriends()
    {
        CharacterBattleCtrl lf;
        double lowesetHp = 1f;
        if (isPlayer.Value)
        {
            lf = MonoSingleton<SimBattle>.Instance.players.First();
            foreach (var character in MonoSingleton<SimBattle>.Instance.players)
            {
                var characterCtrl = character.GetComponent<CharacterBattleCtrl>();

                if (!characterCtrl.isDead && characterCtrl.DeathRate < lowesetHp)
                {
                    lowesetHp = characterCtrl.DeathRate;
                    lf = characterCtrl;
                }
            }
        }
        else
        {
            lf = MonoSingleton<SimBattle>.Instance.enemys.First();
            foreach (var character in MonoSingleton<SimBattle>.Instance.enemys)
            {
                var characterCtrl = character.GetComponent<CharacterBattleCtrl>();

                if (!characterCtrl.isDead && characterCtrl.DeathRate < lowesetHp)
                {
                    lowesetHp = characterCtrl.DeathRate;
                    lf = characterCtrl;
                }
            }
        }

        return lf;
    }

    public int GetHpLowerFriendsCount(float hprate)
    {
        return GetHpLowerFriends(hprate).Count;
    }

    /// <summary>
    /// Searches SimBattle.players regardless of this character's side.
    /// </summary>
    public List<CharacterBattleCtrl> FindFriendsNoContainBuff(string buffId)
    {
        List<CharacterBattleCtrl> friends = new List<CharacterBattleCtrl>();
        foreach (var character in MonoSingleton<SimBattle>.Instance.players)
        {
            if (!character.isDead && !character.ContainBuff(buffId)) friends.Add(character);
        }

        return friends;
    }

    public List<CharacterBattleCtrl> FindFriendsContainBuff(string buffId)
    {
        List<CharacterBattleCtrl> friends = new List<CharacterBattleCtrl>();
        foreach (var character in MonoSingleton<SimBattle>.Instance.players)
        {
            if (!character.isDead && character.ContainBuff(buffId)) friends.Add(character);
        }

        return friends;
    }

    public bool isDraging = false;

    /// <summary>
    /// Before battle, a click on a player model starts dragging it and announces the click.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!startBattle && !isDraging && isPlayer.Value)
        {
            isDraging = true;
            FacadeMgr.BoardMessage(Commands.OnCharacterModelClick, this, gameObject);
        }
    }

    /// <summary>
    /// True when a skill with this name exists and is both ready and affordable.
    /// </summary>
    public bool ContainSkill(string skillGroupId)
    {
        for (var i = 0; i < skills.Count; i++)
        {
            var config = skills[i].config;
            if (skills[i].config.Name.Equals(skillGroupId) && CanFireSkill(skills[i]))
            {
                return true;
            }
        }

        return false;
    }

    public bool CanFireSkill(BattleSkillTimer bst)
    {
        return bst.canActive && IsApEnough(bst);
    }

    /// <summary>
    /// Picks a random dead character on the same layer within 30 units, or null when there is none.
    /// </summary>
    public CharacterBattleCtrl GetDeadFriend()
    {
        var cs = Physics.OverlapSphere(transform.position, 30, (1 << gameObject.layer));
        List<CharacterBattleCtrl> cbcs = new List<CharacterBattleCtrl>();
        for (int i = 0; i < cs.Length; i++)
        {
            var cbc = cs[i].GetComponent<CharacterBattleCtrl>();
            if (cbc && cbc.isDead)
            {
                cbcs.Add(cbc);
            }
        }

        if (cbcs.Count == 0)
        {
            return null;
        }

        return cbcs[Utility.RollRound(0, cbcs.Count)];
    }

    /// <summary>
    /// Swaps positions with otherTarget, warping this character's agent too, and stops its current
    /// movement behaviour.
    /// </summary>
    public void SwapCharacterPos(Transform otherTarget)
    {
        if (otherTarget == null)
        {
            return;
        }

        var ownPos = transform.position;
        transform.position = otherTarget.position;
        DoWarp(otherTarget.position);
        lastPressPoint = transform.position;
        behaviourType = PlayerBehaviourType.StopDoDefend;
        otherTarget.transform.position = ownPos;

        SoundManager.CreateSound("GodSkill/guangzitransport");
    }

    /// <summary>
    /// Teleports onto otherTarget's position, warps the agent and stops movement.
    /// </summary>
    public void TransportPos(Transform otherTarget)
    {
        if (otherTarget == null)
        {
            return;
        }

        transform.position = otherTarget.position;
        DoWarp(otherTarget.position);
        lastPressPoint = transform.position;
        behaviourType = PlayerBehaviourType.StopDoDefend;

        SoundManager.CreateSound("GodSkill/guangzitransport");
    }

    public void CantFishing()
    {
    }

    private Vector3 bestEp;

    /// <summary>
    /// Escape point computed from the known danger zones.
    /// </summary>
    public Vector3 bestEscapePoint
    {
        get { return bestEp; }
        set
        {
            bestEp = value;
            Debug.DrawLine(bestEp, bestEp + Vector3.up * 10f, Color.cyan, 10f);
        }
    }

    /// <summary>
    /// Records a new danger zone once and recomputes the escape point.
    /// </summary>
    public void OnDangerArea(WarningArea.DangerPoints dp)
    {
        if (!dangerPoints.Contains(dp))
        {
            dangerPoints.Add(dp);
        }

        bestEscapePoint = FindNearestSafetyZone();
    }

    /// <summary>
    /// Drops null entries before recomputing.
    /// </summary>
    public void RefreshEscapePoint()
    {
        dangerPoints.RemoveAll(collider => collider == null);
        bestEscapePoint = FindNearestSafetyZone();
    }

    /// <summary>
    /// Among the danger zones containing the character, returns the nearest safety point; with no
    /// zones, or none containing it, the current position is returned.
    /// </summary>
    public Vector3 FindNearestSafetyZone()
    {
        if (dangerPoints.Count == 0)
            return transform.position;
        Vector3 characterPosition = transform.position;
        float nearestDistance = float.MaxValue;
        Vector3 nearestSafetyPosition = transform.position;

        foreach (var dp in dangerPoints)
        {
            if (IsCharacterInsideDangerZone(dp.co, characterPosition))
            {
                Vector3 safetyPosition = FindNearestSafetyPosition(dp.co, characterPosition);
                float distance = Vector3.Distance(characterPosition, safetyPosition);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestSafetyPosition = safetyPosition;
                }
            }
        }

        return nearestSafetyPosition;
    }

    /// <summary>
    /// Sphere zones compare distance to the radius; box zones compare the local position with half
    /// the box size; other collider types never count as containing.
    /// </summary>
    private bool IsCharacterInsideDangerZone(Collider dangerZone, Vector3 characterPosition)
    {
        if (dangerZone is SphereCollider)
        {
            float radius = (dangerZone as SphereCollider).radius;
            return Vector3.Distance(characterPosition, dangerZone.transform.position) < radius;
        }
        else if (dangerZone is BoxCollider)
        {
            Vector3 size = (dangerZone as BoxCollider).size;
            Vector3 localPosition = dangerZone.transform.InverseTransformPoint(characterPosition);
            return Mathf.Abs(localPosition.x) < size.x * 0.5f &&
                   Mathf.Abs(localPosition.y) < size.y * 0.5f &&
                   Mathf.Abs(localPosition.z) < size.z * 0.5f;
        }

        return false;
    }

    /// <summary>
    /// For a sphere, the point on its surface along centre-to-character, for example centre
    /// (0,0,0), radius 4 and character (1,0,0) give (4,0,0); for a box, the local position clamped
    /// into the half extents, converted back to world space.
    /// </summary>
    private Vector3 FindNearestSafetyPosition(Collider dangerZone, Vector3 characterPosition)
    {
        if (dangerZone is SphereCollider)
        {
            Vector3 directionToCenter = (characterPosition - dangerZone.transform.position).normalized;
            return dangerZone.transform.position + directionToCenter * (dangerZone as SphereCollider).radius;
        }
        else if (dangerZone is BoxCollider)
        {
            BoxCollider boxCollider = dangerZone as BoxCollider;
            Transform boxTransform = dangerZone.transform;
            Vector3 boxPosition = boxTransform.position;
            Vector3 boxSize = boxCollider.size;
            float halfSizeX = boxSize.x * 0.5f;
            float halfSizeY = boxSize.y * 0.5f;
            float halfSizeZ = boxSize.z * 0.5f;

            Vector3 localCharacterPosition = boxTransform.InverseTransformPoint(characterPosition);
            float nearestX = Mathf.Clamp(localCharacterPosition.x, -halfSizeX, halfSizeX);
            float nearestY = Mathf.Clamp(localCharacterPosition.y, -halfSizeY, halfSizeY);
            float nearestZ = Mathf.Clamp(localCharacterPosition.z, -halfSizeZ, halfSizeZ);

            return boxTransform.TransformPoint(new Vector3(nearestX, nearestY, nearestZ));
        }

        return transform.position;
    }

    /// <summary>
    /// Warps every other living player, except the most hated character and the controlled one, to
    /// a random point 1.5 units around this character; after 0.5 seconds each one's lastPressPoint
    /// is set to where it ended up, so stored move points match the warp.
    /// </summary>
    public void FrenchFriends()
    {
        Vector3 currentPosition = transform.position;

        CharacterBattleCtrl enemy = SimBattle.GetMaxHartedCharacter();

        foreach (var character in MonoSingleton<SimBattle>.Instance.players)
        {
            if (character == enemy || character.isDead || character == MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value)
                continue;
            Vector3 randomPosition = GenerateRandomXZVector() * 1.5f + currentPosition;
            character.DoWarp(randomPosition);
            Observable.Timer(TimeSpan.FromSeconds(0.5))
                .Subscribe(_ => { character.lastPressPoint = character.rig.position; });
        }
    }

    /// <summary>
    /// Random unit vector on the ground plane.
    /// </summary>
    private Vector3 GenerateRandomXZVector()
    {
        float randomAngle = UnityEngine.Random.Range(0f, 360f);
        float angleInRadians = Mathf.Deg2Rad * randomAngle;

        float x = Mathf.Cos(angleInRadians);
        float z = Mathf.Sin(angleInRadians);

        return new Vector3(x, 0, z);
    }


    private Transform hitPoint;

    /// <summary>
    /// Cached hit anchor: an existing "HitPoint" child, otherwise a new one on the neck bone,
    /// otherwise on the root.
    /// </summary>
    public Transform HitPoint
    {
        get
        {
            if (hitPoint == null)
            {
                hitPoint = Utility.FindChild<Transform>(transform, "HitPoint");
                Transform neckBone = ani.GetBoneTransform(HumanBodyBones.Neck);
                if (hitPoint == null && neckBone != null)
                {
                    hitPoint = new GameObject("HitPoint").transform;
                    hitPoint.SetParent(neckBone);
                    hitPoint.localPosition = Vector3.zero;
                    Debug.Log(Localization.Get(90405) + hitPoint);
                }

                if (hitPoint == null)
                {
                    hitPoint = new GameObject("HitPoint").transform;
                    hitPoint.SetParent(transform);
                    hitPoint.localPosition = Vector3.zero;
                    Debug.Log(Localization.Get(90405) + hitPoint);
                }
            }

            return hitPoint;
        }
    }

    /// <summary>
    /// Applies one HP change: positive cost is damage, negative is healing; damage goes through
    /// flat and percentage reduction, shield and the undying roll, healing through the cure factor,
    /// then listeners are told and a coloured tip is shown.
    /// </summary>
    public void CostLogical(double cost, CharacterBattleCtrl from, CharacterBattleCtrl to, GameTypes.HitTipType hitType)
    {
        if (isFightFinish)
        {
            return;
        }

        // Flat reduction first; for example 5 against CostDamage 10 becomes -5, which is dropped
        // with a NoDamage tip.
        if (cost > 0)
        {
            cost -= CostDamage;
            if (cost < 0)
            {
                cost = 0;
                ShowTip("NoDamage", 1f, 1f);
                return;
            }
        }
        else if (NoHpRecover)
        {
            return;
        }

        // For example 100 damage, CostDamage 10 and DAMD 0.2 gives 90 × 0.8 = 72; then a 30 shield
        // leaves 42, and HP 50 becomes 8.
        cost = CaculationCost(cost);
        if (cost > 0)
        {
            ShieldDeCost(ref cost);
            if (cost >= Hp.Value)
            {
                cost = Hp.Value;
            }

            // HP and cost are truncated to integers before subtracting.
            int next = (int)Hp.Value - (int)cost;
            // The dying line is checked against DeathRate before this hit is applied.
            if (DeathRate <= 0.3)
            {
                ShowDyningDialog();
            }

            // A lethal hit leaves 1 HP when the UNDP roll succeeds, and returns without a tip or
            // hit effect.
            if (next <= 0 && Utility.Roll(UNDP))
            {
                Hp.Value = 1;
                ShowTip(Localization.Get(90406), 1f, 1f);

                if (OnHpChanged != null)
                {
                    OnHpChanged(Hp.Value);
                }

                return;
            }

            Hp.Value = next <= 0 ? 0 : next;
        }
        else
        {
            // Healing adds to HP capped at MAXHP; for example -50 with CURE 1.2 heals 60, and
            // totalCure grows by 60.
            Hp.Value -= cost;
            if (Hp.Value > MAXHP)
            {
                Hp.Value = MAXHP;
            }

            if (Hp.Value < 0)
            {
                Hp.Value = 0;
            }

            GetCure(-cost);
        }

        cost = Mathf.Floor((float)cost);

        if (OnHpChanged != null)
        {
            OnHpChanged(Hp.Value);
        }

        // Damage dealt by a non-controlled party member shows no tip and no hit effect; their
        // heals still do.
        if (from != null && to != null && from.isPlayer.Value && !from.isCtrl.Value)
        {
            if (hitType != GameTypes.HitTipType.Heal && hitType != GameTypes.HitTipType.CritcalHeal)
            {
                return;
            }
        }

        // Tip colour and size follow the hit type; heals show -cost so they read as positive.
        switch (hitType)
        {
            case GameTypes.HitTipType.NormalAttack:
                ShowTip($"{cost}", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.CritcalAttack:
                ShowTip($"<color=#FF7575><size=30>{cost}</size></color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.Miss:
                ShowTip("Miss", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.Heal:
                ShowTip($"<color=#00FF00>{-cost}</color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.CritcalHeal:
                ShowTip($"<color=#00FF00><size=30>{-cost}</size></color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.MagicalAttack:
                ShowTip($"<color=#97CBFF>{cost}</color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.FireAttack:
                ShowTip($"<color=#FFD306>{cost}</color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.WindAttack:
                ShowTip($"<color=#7AFEC6>{cost}</color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.WaterAttack:
                ShowTip($"<color=#2894FF>{cost}</color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.GroundAttack:
                ShowTip($"<color=#E1E100>{cost}</color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.LightingAttack:
                ShowTip($"<color=#FF77FF>{cost}</color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.HolyAttack:
                ShowTip($"<color=#FFF7FB>{cost}</color>", 1f, 1f, selfHide: true);
                break;
            case GameTypes.HitTipType.DarkAttack:
                ShowTip($"<color=#BEBEBE>{cost}</color>", 1f, 1f, selfHide: true);
                break;
        }

        if (he != null)
        {
            he.BeHit();
        }
    }

    /// <summary>
    /// Adds an HP listener; Dead drops all of them.
    /// </summary>
    public void AddHpEventToHpChange(Action<double> callback)
    {
        OnHpChanged += callback;
    }

    /// <summary>
    /// Called with the new HP after each applied change.
    /// </summary>
    public Action<double> OnHpChanged;
    public double totalDamage;
    public double totalCure;

    /// <summary>
    /// The shield absorbs first; for example shield 30 against 50 leaves 20 damage and no shield,
    /// while shield 80 against 50 leaves no damage and shield 30.
    /// </summary>
    void ShieldDeCost(ref double cost)
    {
        if (ShieldHp.Value > 0)
        {
            var decost = cost - ShieldHp.Value;

            var shield = ShieldHp.Value - cost;
            ShieldHp.Value = Math.Max(0, shield);
            cost = decost <= 0 ? 0 : decost;
        }
    }

    /// <summary>
    /// Damage is scaled by 1 - DAMD with a floor of 0.2, so DAMD 0.9 still lets 20% through; heals
    /// are scaled by CURE and heals smaller than 0.1 become 0.
    /// </summary>
    double CaculationCost(double cost)
    {
        if (cost > 0)
        {
            var per = (float)(1 - DAMD);
            if (per <= 0.2f)
            {
                per = 0.2f;
            }

            cost *= Mathf.Clamp01(per);
        }
        else
        {
            cost *= CURE;
            if (Math.Abs(cost) < 0.1)
            {
                cost = 0;
            }
        }

        return cost;
    }

    /// <summary>
    /// Deals more than MAXHP as a critical hit, then forces HP to 0 so shields or the undying roll
    /// cannot save the character.
    /// </summary>
    public void DirKill()
    {
        CostLogical(MAXHP + 100, null, null, GameTypes.HitTipType.CritcalAttack);
        Hp.Value = 0;
    }

    public void ChangeHp(double cost, GameTypes.HitTipType hitType = GameTypes.HitTipType.NormalAttack)
    {
        ChangeHp(cost, null, null, hitType);
    }

    public bool AttackWithDeath;
    public float AttackWithDeathPercent = 0;
    public bool AttackWithSilence;
    public float AttackWithSilencePercent = 0;
    public bool AttackWithPosion;
    public float AttackWithPosionPercent = 0;
    public bool AttackWithStone;
    public float AttackWithStorePercent = 0;

    /// <summary>
    /// Dead characters and invincible ones taking damage are skipped; otherwise the change goes to
    /// CostLogical, split across allies when soul chain is active.
    /// </summary>
    public void ChangeHp(double cost, CharacterBattleCtrl from, CharacterBattleCtrl to,
        GameTypes.HitTipType hitType = GameTypes.HitTipType.NormalAttack)
    {
        if (isDead)
        {
            return;
        }

        if (cost > 0)
        {
            if (isGod > 0)
            {
                return;
            }
        }

        if (isSoulChain)
        {
            List<CharacterBattleCtrl> friends = GetFriends();

            // Soul chain applies only to hits of at least 4 with at least two living allies
            // including this one; for example 100 with three allies leaves about 70 here and
            // floor(30 / 3) = 10 to each of the other two.
            if (cost >= 4 && friends.Count >= 2)
            {
                var ownCost = cost * 0.7f;
                CostLogical(ownCost, @from, to, hitType);
                cost -= ownCost;
                for (var i = 0; i < friends.Count; i++)
                {
                    if (friends[i] == this) continue;
                    var friendsCost = Math.Floor((cost / friends.Count));
                    friends[i].CostLogical(friendsCost, @from, to, hitType);
                }
            }
            else
            {
                CostLogical(cost, @from, to, hitType);
            }
        }
        else
        {
            CostLogical(cost, from, to, hitType);
        }
    }

    /// <summary>
    /// Reports hate scaled by HAT; NoHurted characters generate none.
    /// </summary>
    public void ChangeHarted(float sub)
    {
        if (NoHurted)
        {
            return;
        }

        FacadeMgr.BoardMessage(Commands.OnHartedChange, this, this, sub * HAT);
    }

    public void GetDamage(double sub)
    {
        totalDamage += sub;
    }

    public void GetCure(double sub)
    {
        totalCure += sub;
    }

    /// <summary>
    /// Healing hate is limited to the HP the target was actually missing; for example MAXHP 100, HP
    /// 90 and 25 healing counts as 10.
    /// </summary>
    public void ChangeHealHarted(CharacterBattleCtrl to, double sub)
    {
        if (NoHurted)
        {
            return;
        }

        if (to != null)
        {
            sub = Math.Min((to.MAXHP - to.Hp.Value), sub);
        }

        FacadeMgr.BoardMessage(Commands.OnHartedChange, this, this, sub);
    }

    /// <summary>
    /// Hit entry from a skill; datas is [attacker object, skill id or name, buff-set index,
    /// optional BattleInfo]. Non-debuff buffs apply directly, while debuffs need the target to be
    /// mortal, to pass the miss roll and to beat its resistances.
    /// </summary>
    public void BeHit([CanBeNull] [ItemNotNull] params object[] datas)
    {
        if (FacadeMgr.gameData == null)
            return;
        if (datas != null)
        {
            var @from = datas[0] as GameObject;
            GameObject to = this.gameObject;
            if (@from != null)
            {
                var fromCtrl = from.GetComponent<CharacterBattleCtrl>();
                var toCtrl = to.GetComponent<CharacterBattleCtrl>();

                try
                {
                    if (datas[1] != null)
                    {
                        var skillGroupIdOrName = datas[1].ToString();
                        var sgc = SkillGroupConfig.GetConfig(skillGroupIdOrName);
                        // Dead-friend skills only land on dead characters, and every other skill
                        // only on the living.
                        if (sgc.findMode == FindMode.DeadFriend && !isDead)
                        {
                            return;
                        }

                        if (isDead && sgc.findMode != FindMode.DeadFriend)
                        {
                            return;
                        }

                        // God skills take their level from the god state in the save instead of
                        // the caster's skill levels.
                        int lv = fromCtrl.GetSkillLv(skillGroupIdOrName);
                        float levelFactor = sgc != null ? sgc.levelUpFactor : 0;

                        if (sgc.type == SkillType.GodSkill)
                        {
                            lv = FacadeMgr.gameData.GodGodStates(skillGroupIdOrName)?.Lv ?? 0;
                        }

                        int skillId = Utility.CTInt(datas[2]);
                        var fly = datas.Length > 3 && datas[3] != null
                            ? (datas[3] as BattleInfo)?.gameObject
                            : null;
                        if (sgc == null)
                        {
                            return;
                        }

                        var _infoTransition = new BattleInfoTransition(fromCtrl, toCtrl, sgc, lv, levelFactor, fly);

                        if (sgc.type == SkillType.BattleSkill || sgc.type == SkillType.GodSkill ||
                            sgc.type == SkillType.PropSkill || sgc.type == SkillType.TrapSkill)
                        {
                            if (mybuffs == null)
                            {
                                mybuffs = new ReactiveDictionary<string, BuffData>();
                            }

                            // datas[2] picks which of the skill's buff lists applies.
                            List<string> bufflist = sgc.buffs[skillId];

                            var debuffList = new List<string>();
                            // Buffs filtered out by SkillTypeFilter are skipped; non-debuffs apply
                            // at once, debuffs are held back for the checks below.
                            for (int i = 0; i < bufflist.Count; i++)
                            {
                                var currentBuff = ConfigInfo.GetSkillConfig(bufflist[i]);
                                if (!SkillTypeFilter(currentBuff, from, to))
                                {
                                    if (!currentBuff.IsDebuff)
                                    {
                                        DoBuffSkill(bufflist[i], _infoTransition);
                                    }
                                    else
                                    {
                                        debuffList.Add(bufflist[i]);
                                    }
                                }
                            }

                            // Invincible targets reject the whole debuff set with a NoDamage tip,
                            // after the non-debuffs were already applied.
                            if (isGod > 0 && debuffList.Count > 0)
                            {
                                ShowTip("NoDamage", 1f, 1f);
                                return;
                            }

                            // A single miss roll covers every debuff of the hit unless the skill
                            // rejects misses.
                            if (!sgc.rejectMiss &&
                                debuffList.Count > 0 && BattleFomular.IsMiss(fromCtrl, toCtrl))
                            {
                                toCtrl.ShowTip(toCtrl.GetRandomTip(), 1f, 1f);
                                return;
                            }

                            // Each debuff that beats resistance first triggers the attacker's
                            // on-hit status rolls, then is applied.
                            for (int i = 0; i < debuffList.Count; i++)
                            {
                                var currentBuff = ConfigInfo.GetSkillConfig(debuffList[i]);
                                if (!ResistSpecialStatus(toCtrl, currentBuff))
                                {
                                    if (!SkillTypeFilter(currentBuff, from, to))
                                    {
                                        DoAddBuffHit(_infoTransition);
                                        DoBuffSkill(debuffList[i], _infoTransition);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Logs the call's data and rethrows, so the error still reaches the caller.
                    Debug.LogError(datas.Length + " From " + fromCtrl + " to " + toCtrl.ToString());
                    foreach (var o in datas)
                    {
                        Debug.LogError(o);
                    }

                    throw;
                }
            }
        }
    }

    /// <summary>
    /// True means skip: enemy-team buffs skip same-layer targets, my-team buffs skip other-layer
    /// targets, self buffs skip anyone else, and friend buffs skip the caster itself.
    /// </summary>
    public static bool SkillTypeFilter(SkillConfig skillConfig, GameObject attacker, GameObject target)
    {
        if (skillConfig.effectType == BuffEffectType.EnemyTeam)
        {
            if (attacker.layer == target.layer)
            {
                return true;
            }
        }
        else if (skillConfig.effectType == BuffEffectType.MyTeam)
        {
            if (attacker.layer != target.layer)
            {
                return true;
            }
        }
        else if (skillConfig.effectType == BuffEffectType.Self)
        {
            if (attacker != target)
            {
                return true;
            }
        }
        else if (skillConfig.effectType == BuffEffectType.Friend)
        {
            if (attacker.layer == target.layer && attacker == target)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Rolls the attacker's on-hit statuses in order poison, stone, silence, death; a resisted roll
    /// returns from the method, so the statuses after it are not tried for this hit.
    /// </summary>
    static void DoAddBuffHit(BattleInfoTransition infoTransition)
    {
        var fromCtrl = infoTransition.from;
        var toCtrl = infoTransition.to;
        if (fromCtrl.AttackWithPosion)
        {
            if (Utility.Roll(fromCtrl.AttackWithPosionPercent))
            {
                if (Utility.Roll(toCtrl.POISON))
                {
                    return;
                }

                toCtrl.DoBuffSkill(MessageEnum.中毒.ToString(), infoTransition);
            }
        }

        if (fromCtrl.AttackWithStone)
        {
            if (Utility.Roll((float)fromCtrl.AttackWithStorePercent))
            {
                if (Utility.Roll(toCtrl.STONE))
                {
                    return;
                }

                toCtrl.DoBuffSkill(MessageEnum.石化.ToString(), infoTransition);
            }
        }

        if (fromCtrl.AttackWithSilence)
        {
            if (Utility.Roll((float)fromCtrl.AttackWithSilencePercent))
            {
                if (Utility.Roll(toCtrl.SILENCE))
                {
                    return;
                }

                toCtrl.DoBuffSkill(MessageEnum.沉默.ToString(), infoTransition);
            }
        }

        if (fromCtrl.AttackWithDeath)
        {
            if (Utility.Roll((float)fromCtrl.AttackWithDeathPercent))
            {
                if (Utility.Roll(toCtrl.DEATH))
                {
                    return;
                }

                toCtrl.DoBuffSkill(MessageEnum.即死.ToString(), infoTransition);
            }
        }
    }

    /// <summary>
    /// Applies one buff by id: one-time buffs run immediately, timer buffs go into mybuffs (and may
    /// combine into element reactions), and trigger buffs fire when their condition expression over
    /// current buffs holds.
    /// </summary>
    void DoBuffSkill(string data, BattleInfoTransition battleInfoTransition)
    {
        // The first buff starts a per-frame tick that calls ExcutueBuffQueue for as long as this
        // object exists.
        if (bufftimer == null)
        {
            bufftimer = Observable.IntervalFrame(1, FrameCountType.Update).Subscribe(_ => ExcutueBuffQueue()).AddTo(this);
        }

        SkillConfig buff = ConfigInfo.GetSkillConfig(data);
        CharacterBattleCtrl fromCtrl = battleInfoTransition.from;
        CharacterBattleCtrl toCtrl = battleInfoTransition.to;

        switch (buff.buffType)
        {
            // One-time buffs run their enter hook and camera effects but are never stored.
            case BuffType.OneTime:
                buff.OnSkillEnter(battleInfoTransition);
                SkillEffect(buff, fromCtrl);
                break;
            case BuffType.Timer:
                var bd = new BuffData(buff, fromCtrl, toCtrl, battleInfoTransition.skillLv,
                    battleInfoTransition.levelFactor);
                bd.fly = battleInfoTransition.fly;
                AddBattleBuff(bd);
                // Element buffs check every reaction: when all its condition buffs are present
                // they are removed and the first trigger buff is applied, instantly or as a timer
                // buff unless resisted.
                if (buff.type == SkillType.ElementSkill)
                {
                    for (int i = 0; i < ConfigInfo.Instance.elementsTriggerSkills.Count; i++)
                    {
                        var item = ConfigInfo.Instance.elementsTriggerSkills[i];
                        bool triggerable = true;
                        for (int j = 0; j < item.conditionBuffs.Count; j++)
                        {
                            triggerable &= mybuffs.ContainsKey(item.conditionBuffs[j]);
                        }

                        if (triggerable)
                        {
                            for (int j = 0; j < item.conditionBuffs.Count; j++)
                            {
                                RemoveBuff(mybuffs[item.conditionBuffs[j]]);
                            }

                            var effect = ConfigInfo.GetSkillConfig(item.triggerBuffs[0]);
                            if (effect.buffType == BuffType.OneTime)
                            {
                                effect.OnSkillEnter(battleInfoTransition);
                                SkillEffect(effect, fromCtrl);
                            }
                            else
                            {
                                if (effect.buffType == BuffType.Timer)
                                {
                                    if (!ResistSpecialStatus(toCtrl, effect))
                                    {
                                        BuffData add = new BuffData(effect, fromCtrl, toCtrl, battleInfoTransition.skillLv,
                                            battleInfoTransition.levelFactor);
                                        add.fly = battleInfoTransition.fly;
                                        add.skillLv = battleInfoTransition.skillLv;
                                        AddBattleBuff(add);
                                    }
                                }
                            }
                        }
                    }
                }

                break;
            // Conditions are combined strictly left to right with opeation[i - 1], without
            // precedence; for example [A, B, C] with ["|", "!"] means (A or B) and not C.
            case BuffType.TriggerFromBuff:
                if (buff.conditionBuffs != null)
                {
                    bool canDo = true;
                    for (int i = 0; i < buff.conditionBuffs.Count; i++)
                    {
                        if (i >= 1)
                        {
                            switch (buff.opeation[i - 1])
                            {
                                case "&":
                                    canDo &= mybuffs.ContainsKey(buff.conditionBuffs[i]);
                                    break;
                                case "|":
                                    canDo |= mybuffs.ContainsKey(buff.conditionBuffs[i]);
                                    break;
                                case "!":
                                    canDo &= !mybuffs.ContainsKey(buff.conditionBuffs[i]);
                                    break;
                                case "^":
                                    canDo ^= mybuffs.ContainsKey(buff.conditionBuffs[i]);
                                    break;
                            }
                        }
                        else canDo &= mybuffs.ContainsKey(buff.conditionBuffs[i]);
                    }

                    if (canDo)
                    {
                        // On success each condition buff is removed by id and its enter hook and
                        // effects run once more.
                        for (int i = 0; i < buff.conditionBuffs.Count; i++)
                        {
                            var effect = ConfigInfo.GetSkillConfig(buff.conditionBuffs[i]);
                            var remove = new BuffData(effect, fromCtrl, toCtrl, battleInfoTransition.skillLv,
                                battleInfoTransition.levelFactor);
                            RemoveBuff(remove);
                            effect.OnSkillEnter(battleInfoTransition);
                            SkillEffect(effect, fromCtrl);
                        }

                        // Trigger buffs that beat resistance then apply, one-time ones immediately
                        // and timer ones into mybuffs.
                        if (buff.triggerBuffs != null)
                        {
                            for (int i = 0; i < buff.triggerBuffs.Count; i++)
                            {
                                var bufCurrent = ConfigInfo.GetSkillConfig(buff.triggerBuffs[i]);

                                if (!ResistSpecialStatus(toCtrl, bufCurrent))
                                {
                                    if (bufCurrent.buffType == BuffType.OneTime)
                                    {
                                        var ad = new BuffData(bufCurrent, fromCtrl, toCtrl,
                                            battleInfoTransition.skillLv,
                                            battleInfoTransition.levelFactor);
                                        bufCurrent.OnSkillEnter(battleInfoTransition);
                                        SkillEffect(bufCurrent, fromCtrl);
                                    }
                                    else if (bufCurrent.buffType == BuffType.Timer)
                                    {
                                        var ad = new BuffData(bufCurrent, fromCtrl, toCtrl,
                                            battleInfoTransition.skillLv,
                                            battleInfoTransition.levelFactor);
                                        ad.fly = battleInfoTransition.fly;
                                        AddBattleBuff(ad);
                                    }
                                }
                            }
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Camera effects requested by a buff are run on the caster, and each of them only acts for the
    /// controlled character.
    /// </summary>
    private static void SkillEffect(SkillConfig buff, CharacterBattleCtrl fromCtrl)
    {
        if (buff.UseFreezen)
        {
            fromCtrl.Freezen(buff.FreenTime, buff.FreenPower);
        }

        if (buff.UseTimeScaler)
        {
            fromCtrl.TimeScaling(buff.ScalerTime, buff.ScalerPower);
        }

        if (buff.UseScreenShake)
        {
            fromCtrl.ShakeScreen(buff.ScreenShakeTime, buff.ScreenShakePower, buff.ScreenShakeNum,
                buff.Randomness);
        }

        if (buff.UseScreenScaler)
        {
            fromCtrl.ScreenSclaer(buff.ScalerLevel, buff.ScalerScreenTime, buff.ScalerFPS);
        }
    }

    /// <summary>
    /// For the eight status ids, rolls the target's matching resistance: success shows a resist tip
    /// and effect and returns true to block the buff; failure shows an affliction tip and returns
    /// false. Buffs without a model id or with another id are never blocked.
    /// </summary>
    bool ResistSpecialStatus(CharacterBattleCtrl att, SkillConfig buff)
    {
        if (!string.IsNullOrEmpty(buff.SkillModelId))
        {
            if (buff.SkillModelId.Equals(POISIOND))
            {
                if (!Utility.Roll((float)att.POISON))
                {
                    att.ShowTip(Localization.Get(90296), 1.5f, 1f, false);
                }
                else
                {
                    att.ShowTip(Localization.Get(90407), 1.5f, 1f, false);
                    FacadeMgr.effectMgr.CreateEffectWithParent("Effects/rejectstatues", att, Vector3.up, 2f);
                    return true;
                }
            }
            else if (buff.SkillModelId.Equals(PARALYSISD))
            {
                if (!Utility.Roll((float)att.PARALYSIS))
                {
                    att.ShowTip(Localization.Get(90275), 1.5f, 1f, false);
                }
                else
                {
                   
                    att.ShowTip(Localization.Get(90408), 1.5f, 1f, false);
                    FacadeMgr.effectMgr.CreateEffectWithParent("Effects/rejectstatues", att, Vector3.up, 2f);
                    return true;
                }
            }
            else if (buff.SkillModelId.Equals(FREEZED))
            {
                if (!Utility.Roll((float)att.FREEZE))
                {
                    att.ShowTip(Localization.Get(90278), 1.5f, 1f, false);
                }
                else
                {
                    
                    att.ShowTip(Localization.Get(90409), 1.5f, 1f, false);
                    FacadeMgr.effectMgr.CreateEffectWithParent("Effects/rejectstatues", att, Vector3.up, 2f);
                    return true;
                }
            }
            else if (buff.SkillModelId.Equals(STONED))
            {
                if (!Utility.Roll((float)att.STONE))
                {
                    att.ShowTip(Localization.Get(90284), 1.5f, 1f, false);
                }
                else
                {
                     att.ShowTip(Localization.Get(90410), 1.5f, 1f, false);
                    FacadeMgr.effectMgr.CreateEffectWithParent("Effects/rejectstatues", att, Vector3.up, 2f);
                    return true;
                }
            }
            else if (buff.SkillModelId.Equals(SILENCED))
            {
                if (!Utility.Roll((float)att.SILENCE))
                {
                    att.ShowTip(Localization.Get(90293), 1.5f, 1f, false);
                }
                else
                {
                
                    att.ShowTip(Localization.Get(90411), 1.5f, 1f, false);
                    FacadeMgr.effectMgr.CreateEffectWithParent("Effects/rejectstatues", att, Vector3.up, 2f);
                    return true;
                }
            }
            else if (buff.SkillModelId.Equals(FRAILTYD))
            {
                if (!Utility.Roll((float)att.FRAILTY))
                {
                    att.ShowTip(Localization.Get(90281), 1.5f, 1f, false);
                }
                else
                {
                    
                    att.ShowTip(Localization.Get(90412), 1.5f, 1f, false);
                    FacadeMgr.effectMgr.CreateEffectWithParent("Effects/rejectstatues", att, Vector3.up, 2f);
                    return true;
                }
            }
            else if (buff.SkillModelId.Equals(DEATHD))
            {
                if (!Utility.Roll((float)att.DEATH))
                {
                    att.ShowTip(Localization.Get(90290), 1.5f, 1f, false);
                }
                else
                {
                 
                    att.ShowTip(Localization.Get(90413), 1.5f, 1f, false);
                    FacadeMgr.effectMgr.CreateEffectWithParent("Effects/rejectstatues", att, Vector3.up, 2f);
                    return true;
                }
            }
            else if (buff.SkillModelId.Equals(BLEEDD))
            {
                if (!Utility.Roll((float)att.BLEED))
                {
                    att.ShowTip(Localization.Get(90287), 1.5f, 1f, false);
                }
                else
                {
                   
                    att.ShowTip(Localization.Get(90414), 1.5f, 1f, false);
                    FacadeMgr.effectMgr.CreateEffectWithParent("Effects/rejectstatues", att, Vector3.up, 2f);
                    return true;
                }
            }
        }

        return false;
    }

    public bool ContainBuff(string buffId)
    {
        return mybuffs.ContainsKey(buffId);
    }

    /// <summary>
    /// Ticks each buff once per frame on a snapshot list, so buffs removing themselves during
    /// DoBuff do not break the loop.
    /// </summary>
    public void ExcutueBuffQueue()
    {
        var myBuffs = mybuffs.Values.ToList();
        for (int i = 0; i < myBuffs.Count; i++)
        {
            myBuffs[i].DoBuff();
        }
    }

    /// <summary>
    /// Removing first runs the old buff's exit hook and lets Add succeed without a duplicate key;
    /// HUDs see a remove followed by an add.
    /// </summary>
    public void AddBattleBuff(BuffData buff)
    {
        RemoveBuff(buff);
        this.mybuffs.Add(buff.skill.Id, buff);
    }

    /// <summary>
    /// Removal is by skill id, and the exit hook runs on the stored buff's skill with the setter,
    /// getter, level and factor of the BuffData passed in.
    /// </summary>
    public void RemoveBuff(BuffData buff)
    {
        var skillid = buff.skill.Id;
        if (mybuffs.ContainsKey(skillid))
        {
            mybuffs[skillid]
                .skill.OnSkillExit(buff.setter, buff.getter, buff.skillLv, buff.levelFactor);
            mybuffs.Remove(skillid);
        }
    }

    /// <summary>
    /// Applies a buff to this character as both caster and target at level 1.
    /// </summary>
    public void AddBattleBuff(string buffId)
    {
        var buffParms = new BattleInfoTransition(this, this, null, 1, 0);
        DoBuffSkill(buffId, buffParms);
    }

    /// <summary>
    /// Stores an icon-only buff; unlike AddBattleBuff it does not remove an existing entry first,
    /// so the id must not be present yet.
    /// </summary>
    public void AddContantBuff(string buffId, string iconpath, BuffType buffType = BuffType.Constant)
    {
        var skillConfig = new SkillConfig();
        skillConfig.iconPath = iconpath;
        skillConfig.IsConst = false;
        skillConfig.Id = buffId;
        skillConfig.buffType = buffType;
        skillConfig.iconPath = iconpath;
        BuffData buffData = new BuffData();
        buffData.skill = skillConfig;
        buffData.acc = new ReactiveProperty<float>();
        buffData.time = new ReactiveProperty<int>();
        mybuffs.Add(buffId, buffData);
    }

    /// <summary>
    /// Constant buffs are stored without an enter hook; any other type goes through DoBuffSkill.
    /// </summary>
    public void AddContantBuff(SkillConfig skillConfig, BuffType buffType = BuffType.Constant)
    {
        if (buffType == BuffType.Constant)
        {
            var bd = new BuffData(skillConfig, this, this, 1, 0);
            mybuffs.Add(bd.skill.Id, bd);
        }
        else
        {
            var buffParms = new BattleInfoTransition(this, this, null, 1, 0);
            DoBuffSkill(skillConfig.Id, buffParms);
        }
    }

    /// <summary>
    /// Removes by id after running the stored buff's exit hook; unknown ids are ignored.
    /// </summary>
    public void RemoveBuff(string buffId)
    {
        if (mybuffs.ContainsKey(buffId))
        {
            var buff = mybuffs[buffId];
            buff.skill.OnSkillExit(buff.setter, buff.getter, buff.skillLv, buff.levelFactor);
            mybuffs.Remove(buffId);
        }
    }

    /// <summary>
    /// Keys are collected first because removing from the dictionary while enumerating it is not
    /// allowed; constant buffs are kept.
    /// </summary>
    public void ClearBuffList()
    {
        List<string> tempBuffs = new List<string>();
        foreach (var buff in mybuffs)
        {
            if (buff.Value.skill.buffType != BuffType.Constant)
            {
                tempBuffs.Add(buff.Key);
            }
        }

        for (int i = 0; i < tempBuffs.Count; i++)
        {
            RemoveBuff(tempBuffs[i]);
        }
    }

    /// <summary>
    /// Empties mybuffs without exit hooks and stops the per-frame buff tick.
    /// </summary>
    public void ClearAllBuff()
    {
        mybuffs.Clear();
        if (bufftimer != null)
        {
            bufftimer.Dispose();
        }
    }

    /// <summary>
    /// Changes global time scale only for the controlled character and restores it to 1 after
    /// scalerTime through the Timer singleton.
    /// </summary>
    public void TimeScaling(float scalerTime, float scalerSpeed)
    {
        if (SteamScript.RealPause)
        {
            return;
        }

        if (!isCtrl.Value) return;
        UnityEngine.Time.timeScale = scalerSpeed;
        MonoSingleton<Timer>.Instance.AddTimerTask(scalerTime, () => { UnityEngine.Time.timeScale = 1; });
    }

    Tween t;

    /// <summary>
    /// Only the controlled character shakes the camera; a running shake is completed first, the
    /// camera's local position is reset afterwards, and SetUpdate(true) keeps the shake running
    /// when time is scaled.
    /// </summary>
    public void ShakeScreen(float shakeTime, float shakePower, int shakenum, float randomness)
    {
        if (!isCtrl.Value)
        {
            return;
        }

        if (t != null) t.Complete();

        t = Camera.main.DOShakePosition(shakeTime, shakePower, shakenum, randomness)
            .OnComplete(() => { Camera.main.transform.localPosition = Vector3.zero; }).SetUpdate(true);
    }

    public void ScreenSclaer(float sclarLevel, float sclarTime, float fps)
    {
        if (!isCtrl.Value)
        {
            return;
        }
    }

    public void Freezen(float freezenTime, float freenzenSpeed)
    {
        if (!isCtrl.Value)
        {
            return;
        }
    }
}
