/*
 * Shows the current monster group as "current/max" whenever SimBattle.currentGroup changes, for
 * example "2/5".
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class RoundView : MonoBehaviour
{
    public Text roundText;
    
    public void Init()
    {
        MonoSingleton<SimBattle>.Instance.currentGroup.Subscribe(x =>
        {
            // maxMonsterGroup is read again on every change rather than cached at Init.
            roundText.text = string.Format("{0}/{1}", x, MonoSingleton<SimBattle>.Instance.maxMonsterGroup);
        }).AddTo(this);
    }
}
