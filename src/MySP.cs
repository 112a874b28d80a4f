/*
 * Shows the player's skill points in the value widget, animating on each change.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MySP : ValueState
{
    protected override void BindingValue()
    {
        FacadeMgr.gameData.skillPoint.Subscribe(value =>
        {
            DoTextAnimation(value);
        }).AddTo(this);
    }
}
