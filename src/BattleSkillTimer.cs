/*
 * Tracks one skill's cooldown for its owner. The constructor loads the SkillGroupConfig, resets
 * the clock, and then fills accTime with a full cooldown so the skill is ready at once. SetTime
 * advances accTime and stores the reduction factor, and Active restarts the clock once the
 * cooldown has elapsed.
 */
using UnityEngine;
using UniRx;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class BattleSkillTimer
{
    /// <summary>
    /// 技能触发cd
    /// </summary>
    public float cd
    {
        get
        {
            // Normal skills keep the multiplier within 0.5 to 1 and the result at least 1 second.
            // For example, cd 10, levelCd 0.5, level 4 and factor 0.7 give (10-2)*0.5 = 4. State
            // skills with stateSkillParm 1 use 1 - factor unclamped and only floor the result at
            // 0.
            float factor = Mathf.Clamp(1 - this.factor, 0.5f, 1f);
            bool isState = false;
            if (config != null)if (config.stateSkillParm == 1) 
            {
                factor = 1 - this.factor;
                isState = true;
            }
            float cd = (config.cd - config.levelCd * level)*factor;
            if (isState)
            {
                if (cd <= 0)
                {
                    cd = 0;
                }
            }
            else if(cd <= 1)
            {
                cd = 1f;
            }
            return cd;
        }
    }

    public SkillGroupConfig config;
    public float lastTriggerTime;//上一次技能触发时间
    public bool canActive
    {
        get
        {
            // Ready as soon as the accumulated time has reached the current cd, which changes
            // whenever factor changes.
            return accTime.Value >= cd;
        }
        set
        {
            canactive = value;
        }
    }

    public ReactiveProperty<float> accTime;//经过的时间
    public int level;//触发技能的等级

    public CharacterBattleCtrl owner;//来自的角色

    public bool showed;

    bool canactive;

    public float addFactor;

    public float factor;

    /// <summary>
    /// 可释放技能标记
    /// </summary>
    public bool CanDo;

    public BattleSkillTimer(string skillGroup, int level, CharacterBattleCtrl owner = null)
    {
        config = SkillGroupConfig.GetConfig(skillGroup);
        accTime = new ReactiveProperty<float>();
        this.level = level;
        // Reset runs before cd is read and sets lastTriggerTime, so the first SetTime measures
        // from construction.
        this.Reset();
        accTime.Value = cd;//放满时间刚开始可释放
        CanDo = true;
        this.owner = owner;
    }

    public void SetTime(float time,float factor = 0)
    {
        this.factor = factor;
        // accTime grows by the gap since the previous call, e.g. calls at 5.0 and 5.5 add 0.5.
        // time must use the same clock as the Time.time stored by Reset.
        accTime.Value += time - lastTriggerTime;
        lastTriggerTime = time;
    }

    public void Reset()
    {
        lastTriggerTime = Time.time;
        accTime.Value = 0;
    }

    public void Active()
    {
        if (canActive)
        {
            this.Reset();
        }
    }
}
