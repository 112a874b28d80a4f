/*
 * Shows the player's money in the value widget, animating on each change.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MyGold : ValueState
{
    protected override void BindingValue()
    {
        FacadeMgr.gameData.money.Subscribe(value =>
        {
            DoTextAnimation(value);
        }).AddTo(this);
    }
}
