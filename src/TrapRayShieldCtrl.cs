/*
 * Trigger sets ctrl active or inactive according to Active, plays audioClip if assigned, then
 * fires guide when one is set.
 */
using DG.Tweening;
using UnityEngine;

public class TrapRayShieldCtrl : TrapRayCtrlBase
{
    public GameObject ctrl;
    public  bool Active;
    public AudioClip audioClip;
    public override void Trigger()
    {
        ctrl.SetActive(Active);
        if (audioClip != null)
            SoundManager.PlayEffect(audioClip);
        if (guide)
        {
            guide.Trigger();
        }
    }
}
