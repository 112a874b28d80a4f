/*
 * Finds the property named Job{n}Coin on game data by reflection, where n is job passed through
 * Utility.CTInt, and subscribes to it as a ReactiveProperty<long>. Each change animates the text,
 * and the subscription is tied to this component's lifetime.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Job0Coin : ValueState
{
    public GameTypes.JobType job;
    protected override void BindingValue()
    {
        var t = FacadeMgr.gameData.GetType().GetProperty($"Job{Utility.CTInt(job)}Coin");

        (t?.GetValue(FacadeMgr.gameData) as ReactiveProperty<long>).Subscribe(value =>
        {
            DoTextAnimation($"{value}");
        }).AddTo(this);
    }
}
