/*
 * Every time a battle starts, a 1-second timer begins adding 30 AP to every SimBattle player. The
 * timer runs until this component is destroyed.
 */
using UniRx;
using UnityEngine;

public class AutoHealMage : MonoBehaviour
{
    void Awake()
    {
        FacadeMgr.AddMessageWhenSceneRemove(Commands.OnStartBattle, this, RecoveryAP);
    }

    private void RecoveryAP(object[] parms)
    {
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(v =>
        {
            foreach (var p in MonoSingleton<SimBattle>.Instance.players)
            {
                p.AP.Value += 30;
            }

        }).AddTo(this);
    }
}
