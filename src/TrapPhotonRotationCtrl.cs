/*
 * Trap control whose Trigger rotates target to this object's current euler angles with offset.y
 * added to the yaw, over duration seconds; any unfinished earlier rotation is completed first, and
 * an assigned sound plays.
 */
using DG.Tweening;
using UnityEngine;

public class TrapPhotonCtrlBase : TrapCtrlBase
{
    
}

public class TrapPhotonRotationCtrl : TrapPhotonCtrlBase
{
    public Transform target;
    public Vector3 offset;
    private Tween Tween;

    public float duration = 1;
    public AudioClip audioClip;
    public override void Trigger()
    {
        base.Trigger();
        if (Tween!=null)
        {
            Tween.Complete();
        }
        var offset = this.transform.eulerAngles.y + this.offset.y;
        var eulerAngles = this.transform.eulerAngles;
        eulerAngles.y = offset;
        Tween =target.DORotate(eulerAngles, duration); 
        if (audioClip != null)
            SoundManager.PlayEffect(audioClip);
    }
}
