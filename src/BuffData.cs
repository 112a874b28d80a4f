/*
 * Tracks one buff that a setter places on a getter. DoBuff is called once per frame, as its
 * Time.deltaTime step assumes, and applies the skill every pretime seconds for up to hotTime
 * ticks. Its reactive counters feed BuffView.
 */
using System;
using SUIFW;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class BuffData
{
	public SkillConfig skill;
	public CharacterBattleCtrl setter;
	public CharacterBattleCtrl getter;
	public ReactiveProperty<int> time;
	public float startTime;
	public float endTime;
	public ReactiveProperty<float> acc;
	public GameObject fly;
	public GameObject buffObj;
	public int skillLv;
	public float levelFactor;

	public BuffData()
	{
	}

	public BuffData(SkillConfig buffConfig, CharacterBattleCtrl setter, CharacterBattleCtrl getter,int skilllv,float levelFactor)
	{
		this.skill = buffConfig;
		this.setter = setter;
		this.getter = getter;
		startTime = Time.time;
		skillLv = skilllv;
		endTime = Time.time + skill.totalTime;
		// Starting at pretime makes the first DoBuff call apply the effect at once.
		acc = new ReactiveProperty<float>(skill.pretime).AddTo(getter);
		this.time = new ReactiveProperty<int>(0).AddTo(getter);
		this.levelFactor = levelFactor;
	}

	public void DoBuff()
	{
		if (skill.buffType == BuffType.Constant)
		{
			return;
		}

		if (acc.Value >= skill.pretime && time.Value < skill.hotTime)
		{
			skill.OnSkillEnter(new BattleInfoTransition(setter, getter, null,skillLv,levelFactor, fly));
			acc.Value = 0;
			time.Value++;
		}
		// Removal waits a full pretime after the last tick. With pretime 2 and hotTime 3, ticks
		// land near 0, 2 and 4 seconds and removal near 6.
		if (time.Value == skill.hotTime && acc.Value >= skill.pretime)
		{
			getter.RemoveBuff(this);
		}

		acc.Value += Time.deltaTime;
	}
}
