/*
 * When a player enters, hides the player, plays one effect where the player stood for three
 * seconds and another under this trap for five.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;
using UnityEngine.SceneManagement;
using EventSystemUI;

public class TransportPlayer : TrapBase
{
    public string createEffect;
    public string createPoEffect;

    public override void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerEnter(target);
        target.gameObject.SetActive(false);
        Destroy(ResourceMgr.CreateEffect(createEffect, target.transform.position), 3f);
        Destroy(ResourceMgr.CreateEffect(createPoEffect, transform, false), 5f);
    }
}
