/*
 * Holds a character's battle state: HP and AP fractions kept within 0..1, experience with a level
 * derived from it, base attributes with per-source buckets, and skill lists. Raising exp
 * recomputes the level, which fires change events and unlocks level achievements.
 */
using System.Collections.Generic;
using Priveza;
using UnityEngine;
public class BattleData
{
	float hprate;
	float aprate;
	public GameTypes.QualityType Quality;
	public GameTypes.JobType job;
	public float Hprate { get => hprate;
		set
        {
			hprate = UnityEngine.Mathf.Clamp01( value);
        }
	}
	public float Aprate
    {
		get => aprate;
		set
		{
			aprate = UnityEngine.Mathf.Clamp01(value);
		}
    }


	public System.Action<long, long> OnExpChanged;

	public System.Action<int, int> OnLevelChanged;

	private long inexp;
	public long exp
	{
		get => inexp;
		set
		{
			// Only an increase recalculates the level and raises OnExpChanged with the old and new
			// values; a decrease is stored silently.
			if (inexp < value )
			{
				level = FacadeMgr.expMgr.GetLevelByExp(value);
				if (OnExpChanged!=null)
				{
					OnExpChanged(inexp, value);
				}
			}
			inexp = value;
		}
	}

	private int inlevel;
	public int level
	{
        // The level is always derived from exp; inlevel only holds the last value set, for
        // comparison.
        get
        {
			return FacadeMgr.expMgr.GetLevelByExp(exp);
		}
		set
        {
			if (inlevel < value)
			{
				if (OnLevelChanged != null)
				{
					OnLevelChanged(inlevel, value);
				}

				// Thresholds run 100, 85, 75 down to 5, with flags 10 down to 1. Every tier
				// reached is unlocked on each increase, so level 37 unlocks Level_1 through
				// Level_4.
				int tmpLv = value;
				int flag = 10;
				for (int i = 95; i >= 5; i -= 10)
				{
					int tmpI = i;
					if(tmpI == 95)
                    {
						tmpI = 100;
                    }
					if (tmpI <= tmpLv)
                    {
						FacadeMgr.UnLockAchievements("Level_" + flag);
                    }
					flag--;
				}
			}
			inlevel = value;
			inlevel = UnityEngine.Mathf.Clamp(inlevel, 1, 255);
		}
	}

	public Attribtues att;

	/// <summary>
	/// Returns att plus growthAdd when growthAdd is set.
	/// </summary>
	public Attribtues BaseAtt { get {
        if (growthAdd==null)
        {
			return att;
        }
        return att + growthAdd;
        } }

    public Attribtues weaponsAtt;

	public Attribtues skillAtt;

	public Attribtues behavioursAtt;

	/// <summary>
	/// 增幅
	/// </summary>
	public Attribtues runeAtt;
	/// <summary>
	/// 神器
	/// </summary>
	public Attribtues artifact;
	/// <summary>
	/// 暂时的属性加成
	/// </summary>
	public Attribtues temporary;

	/// <summary>
	/// 等级加成
	/// </summary>
	public Attribtues levelAdd;

	public List<CharacterData.SpeicalSkillConditions> EquipsSkills;
    public List<string> OwnerSkills;
    /// <summary>
    /// 英雄生长属性额外值
    /// </summary>
    public Attribtues growthAdd;
	/// <summary>
	/// growthAdd and both skill lists stay null until set.
	/// </summary>
	public BattleData()
	{
		Aprate = 1;
		Hprate = 1;
		att = new Attribtues();
		weaponsAtt = new Attribtues();
		skillAtt = new Attribtues();
		behavioursAtt = new Attribtues();
		runeAtt = new Attribtues();
		artifact = new Attribtues();
		temporary = new Attribtues();
		levelAdd = new Attribtues();
	}
    /// <summary>
    /// Reuses the list and keeps only skills whose canUse is true.
    /// </summary>
    public void SetEquipSkills(List<CharacterData.SpeicalSkillConditions> skills)
    {
        if (EquipsSkills==null)
        {
			EquipsSkills = new List<CharacterData.SpeicalSkillConditions>();
		}
		EquipsSkills.Clear();
        for (int i = 0; i < skills.Count; i++)
        {
			if (skills[i].canUse)
            {
				EquipsSkills.Add(skills[i]);
			}

		}
    }
	public void SetOwnerSkills(List<string> skills)
	{
		if (OwnerSkills == null)
		{
			OwnerSkills = new List<string>();
		}
		OwnerSkills.Clear();
		for (int i = 0; i < skills.Count; i++)
		{
			OwnerSkills.Add(skills[i]);
		
		}
	}
	//增加经验 根据经验倍率进行添加
	public void ChangeExp(long inexp)
    {
		// The scaled amount is truncated, so 3 experience at a rate of 0.5 adds 1.
		long addexp = (long)(inexp * (float)FacadeMgr.gameData.EXPPercent);
		exp += addexp;
	}


	public bool isBoss;
	public bool isSpecailChar;
	public string animatorPath;
}
