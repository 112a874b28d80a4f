/*
 * Shows the player's stars in the value widget, animating on each change.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MyStar : ValueState
{
    protected override void BindingValue()
    {
        FacadeMgr.gameData.stars.Subscribe(value =>
        {
            DoTextAnimation(value);
        }).AddTo(this);
    }
}
