/*
 * Defines rune skills: each one applies a fixed effect to one battle character when `Do` is
 * called. The base class stores the character and the skill config. Several effects change stats
 * immediately. Others start one-second timers or a 30-second timer, or listen for deaths, and
 * those tie their subscriptions to the character's component so they end with it.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;

public abstract class RuneSkill
{
    protected CharacterBattleCtrl cbc;
    protected SkillConfig sk;

    /// <summary>
    /// Applies the effect once. Calling it again stacks the effect again.
    /// </summary>
    public abstract void Do();

    protected RuneSkill(CharacterBattleCtrl cbc,SkillConfig sk)
    {
        this.cbc = cbc;
        this.sk = sk;
    }
}

public class RuneSkill_FreyaTenderness : RuneSkill
{
    public RuneSkill_FreyaTenderness(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        // `AddTo(cbc)` disposes the subscription when the character's object is destroyed.
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(value=> {
            // Dead characters skip the tick, but the timer keeps running.
            if (cbc.isDead)
            {

            }
            else
            {
                // The tick heals 2% of max HP, at least 1 and at most 9999. Example: max HP 1000
                // gives 20.
                float v = Mathf.Max((float)cbc.MAXHP * 0.02f, 1);
                if (v >= 9999)
                {
                    v = 9999;
                }
                int v1 = Utility.CTInt(v);
                // Passes the negated amount with the Heal tip type.
                cbc.ChangeHp(-v1, GameTypes.HitTipType.Heal);
            }
        }).AddTo(cbc);
    }
}

public class RuneSkill_BaderBlessing : RuneSkill
{
    public RuneSkill_BaderBlessing(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        
        cbc.UnDead = true;
        // The increase comes from the skill config's `Modify` value, not from a constant.
        cbc.UNDP += (float)sk.Modify;
        
    }
}

public class RuneSkill_HoddleWorries : RuneSkill
{
    public RuneSkill_HoddleWorries(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        // Each of the listed status stats is raised by 0.5.
        double v = 0.5;
        cbc.BLEED += v;
        cbc.POISON += v;
        cbc.PARALYSIS += v;
        cbc.FREEZE += v;
        cbc.STONE += v;
        cbc.SILENCE += v;
        cbc.FRAILTY += v;
        cbc.DEATH += v;
        cbc.BLEED += v;

    }
}

public class RuneSkill_SifHair : RuneSkill
{
    public RuneSkill_SifHair(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        // Halves `HAT` once per call to `Do`.
        cbc.HAT *= 0.5;
    }
}

public class RuneSkill_ThorStrength : RuneSkill
{
    public RuneSkill_ThorStrength(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        // Both increases are computed before either is applied, so each is 30% of the original
        // value.
        double v = cbc.ATK * 0.3;
        double v1 = cbc.MAG * 0.3;
        cbc.ATK += v;
        cbc.MAG += v1;

        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(value => {
            if (cbc.isDead)
            {

            }
            else
            {
                // Each second a positive amount equal to 3% of max HP is passed with the normal
                // attack tip type, at least 1 and with no cap. Example: max HP 1000 gives 30.
                int damage = Utility.CTInt(Mathf.Max((float)cbc.MAXHP * 0.03f, 1));
                cbc.ChangeHp(damage, GameTypes.HitTipType.NormalAttack);
            }
        }).AddTo(cbc);
    }
}

public class RuneSkill_FreyrHolyLight : RuneSkill
{
    public RuneSkill_FreyrHolyLight(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        // Adds 0.5 to `HEAL`.
        cbc.HEAL += 0.5;
    }
}

public class RuneSkill_RockyCunning : RuneSkill
{
    public RuneSkill_RockyCunning(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        cbc.IsThorns = true;
        // Sets the thorns flag and adds 0.1 to `Throns`.
        cbc.Throns += 0.1f;
    }
}

public class RuneSkill_TyrePillar : RuneSkill
{
    public RuneSkill_TyrePillar(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {

        // The shield value grows by the full current max HP.
        cbc.ShieldHp.Value += cbc.MAXHP;
    }
}

public class RuneSkill_FrigaKiss : RuneSkill
{
    public RuneSkill_FrigaKiss(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        // Max HP grows by half, and current HP is rescaled to the stored HP rate. Example: max
        // 1000 with rate 0.6 becomes max 1500 with HP 900.
        cbc.MAXHP *= 1.5;
        cbc.Hp.Value = cbc.charData.battleInfo.Hprate * cbc.MAXHP;
    }
}

public class RuneSkill_HeimdarGuardian : RuneSkill
{
    public RuneSkill_HeimdarGuardian(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        // The added amounts are kept so that after 30 seconds exactly those amounts are removed,
        // even if the stats changed in between.
        double atkadd = cbc.ATK * 0.5;
        double magadd = cbc.MAG * 0.5;
        double rdmadd = cbc.RDM * 0.5;
        double rstadd = cbc.RST * 0.5; ;
        double advadd = cbc.ADV * 0.5; ;
        double hitadd = cbc.HIT * 0.5; ;

        cbc.ATK += atkadd;
        cbc.MAG += magadd;
        cbc.RDM += rdmadd;
        cbc.RST += rstadd;
        cbc.ADV += advadd;
        cbc.HIT += hitadd;
        // The visual effect is destroyed after 30 seconds, matching the buff's duration.
        UnityEngine.Object.Destroy(ResourceMgr.CreateEffect("buffAdd", cbc.transform),30);

        Observable.Timer(TimeSpan.FromSeconds(30)).Subscribe(value =>
        {
            cbc.ATK -= atkadd;
            cbc.MAG -= magadd;
            cbc.RDM -= rdmadd;
            cbc.RST -= rstadd;
            cbc.ADV -= advadd;
            cbc.HIT -= hitadd;

        }).AddTo(cbc);
    }
}

public class RuneSkill_BudleBox : RuneSkill
{
    public RuneSkill_BudleBox(CharacterBattleCtrl cbc, SkillConfig sk) : base(cbc, sk)
    {

    }

    public override void Do()
    {
        // Registers a handler for character deaths with this character as the owner.
        FacadeMgr.AddMessageWhenSceneRemove(Commands.CharacterDead, cbc, OnDead);
    }

    private void OnDead(object[] parms)
    {
        // The first message parameter is the character that died.
        CharacterBattleCtrl cbd = parms[0] as CharacterBattleCtrl;
        if (cbc == null)
        {
            return;
        }
        // Only deaths on this character's own layer count, and its own death is ignored.
        if (cbd.gameObject.layer != cbc.gameObject.layer)
        {
            return;
        }

        if(cbd.gameObject == cbc.gameObject)
        {
            return;
        }

        if (cbc.isDead)
        {
            return;
        }
        // A qualifying death grants 30% of max HP (at least 1, capped at 2,000,000) and 30% of max
        // AP (at least 1, capped at 9999). Example: max HP 10000 gives 3000.
        float hp = Mathf.Max((float)cbc.MAXHP * 0.3f, 1);
        float ap = Mathf.Max((float)cbc.MAXAP * 0.3f, 1f);
        if (hp >= 2000000)
        {
            hp = 2000000;
        }

        if (ap >= 9999)
        {
            ap = 9999;
        }
        cbc.ChangeHp(-hp, GameTypes.HitTipType.Heal);
        cbc.AddAP(ap);
        UnityEngine.Object.Destroy(ResourceMgr.CreateEffect("buffup", cbc.transform),2f);
    }
}
