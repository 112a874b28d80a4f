/*
 * Holds the god-mode battle stats: a factor and level pair per attribute, plus a reactive charge
 * bounded by MaxNeedCharging minus GodMaxValue. Every change to the charge goes through
 * ChangeEnergy or GetCurrentCharging, and both clamp it to the range 0 to GetMaxCharing().
 * CheckUpdate and GetAllSP walk the godSkills config and read or write god values in game data.
 * ResetAllPoints refunds those values as skill points and zeroes them.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class GodBattleSkillData
{
	public GodBattleSkillData()
	{
		// Defaults are a duration of 12, a charge cap of 600, and a current charge of 0.
		this.Duration = 12;
		this.MaxNeedCharging = new ReactiveProperty<int>();
		this.MaxNeedCharging.Value = 600;
		this.currentCharging = new ReactiveProperty<int>();
	}

	public void ChangeEnergy(int point)
	{
		// Example with a cap of 600: a charge of 580 plus 50 is clamped to 600, and 580 minus 700
		// is clamped to 0.
		this.currentCharging.Value = Mathf.Clamp(this.currentCharging.Value + point, 0, this.GetMaxCharing());
	}

	public float MagicalCDFactor;

	public int MagicalCDLevel;

	public float MagicalCostFactor;

	public int MagicalCostLevel;

	public float SkillDamageFactor;

	public int SkillDamageFactorLevel;

	public float ATKDamageFactor;

	public int ATKDamageLevel;

	public float MagDamageFactor;

	public int MagDamageLevel;

	public float RDMFactor;

	public int RDMLevel;

	public float RSTFactor;

	public int RSTLevel;

	public float DAMDFactor;

	public int DAMDLevel;

	public float RecoverHpFactor;

	public int RecoverHpLevel;

	public float HEALFactor;

	public int HEALLevel;

	public float CUREFactor;

	public int CURELevel;

	public float WINDFactor;

	public int WINDLevel;

	public float FIREFactor;

	public int FIRELevel;

	public float LIGHTINGFactor;

	public int LIGHTINGLevel;

	public float WATERFactor;

	public int WATERLevel;

	public float GROUNDFactor;

	public int GROUNDLevel;

	public float HOLYFactor;

	public int HOLYLevel;

	public float DARKFactor;

	public int DARKLevel;

	public float ADVFactor;

	public int ADVLevel;

	public float HITFactor;

	public int HITLevel;

	public float CRIFactor;

	public int CRILevel;

	public float CRIMFactor;

	public int CRIMLevel;

	public float GodTimeDuration;

	public int GodTimeLevel;

	public float GodTimeEnergyRecovery;

	public int GodTimeEnergyLevel;

	public float GodMaxValue;

	public int GodMaxLevel;

	public float SkillRestractFactor;

	public EquipData equipGodWeapon;

	public float MOVFactor;

	public int MOVLevel;

	public float SPDFactor;

	public int SPDLevel;

	public ReactiveProperty<int> MaxNeedCharging;

	public int Duration;

	public float FlickeringShow;

	public int FlickeringShowLevel;

	public float PhotonReflection;

	public int PhotonReflectionShowLevel;

	public ReactiveProperty<int> currentCharging;

	public int GetMaxCharing()
	{
		// GodMaxValue is truncated and subtracted, so a larger value lowers the cap; for example
		// 600 - 100 = 500.
		return this.MaxNeedCharging.Value - (int)this.GodMaxValue;
	}

	public float GetCurrentCharging()
	{
		// Re-clamps and writes back in case the cap has shrunk since the last change.
		this.currentCharging.Value = Mathf.Clamp(this.currentCharging.Value, 0, this.GetMaxCharing());
		return (float)this.currentCharging.Value;
	}

	public void ResetAllPoints()
	{
		FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, this.GetAllSP(), false);
	}

	public void CheckUpdate()
	{
		foreach (KeyValuePair<string, SkillConfig> keyValuePair in ConfigInfo.Instance.godSkills)
		{
			// Each Attribute needs at least two '|'-separated parts: part 0 is the key to write,
			// and part 1 is the key to read.
			string[] array = keyValuePair.Value.Attribute.Split(new char[]
			{
				'|'
			});
			string text = array[1];
			string key = array[0];
			int godValue = (int)FacadeMgr.gameData.GetGodValue(text);
			// The target value becomes the truncated source value times soundPitch.
			FacadeMgr.gameData.SetGodValue(key, godValue * keyValuePair.Value.soundPitch);
		}
	}

	public int GetAllSP()
	{
		int num = 0;
		foreach (KeyValuePair<string, SkillConfig> keyValuePair in ConfigInfo.Instance.godSkills)
		{
			string[] array = keyValuePair.Value.Attribute.Split(new char[]
			{
				'|'
			});
			string key = array[1];
			int godValue = (int)FacadeMgr.gameData.GetGodValue(key);
			int num2 = godValue;
			// The cost per level is rounded up; for example, level 3 with a soundVolume of 2.5
			// refunds 3 * 3 = 9.
			int soundVolume = (int)Math.Ceiling((double)keyValuePair.Value.soundVolume);
			num += num2 * soundVolume;
			// Zeroed after reading, so a second call refunds nothing.
			FacadeMgr.gameData.SetGodValue(key, 0);
		}
		return num;
	}
}
