/*
 * Coordinates the colour-guessing trap. Trigger disables the collider co, starts every
 * PhotonFirer, picks a random PickColor, shows it on mainLight, and resets the match counter that
 * the emitters add to. PickColor and PickColorNum are static, so all emitters and any other reader
 * share one value. When a PhotoColorMgrFinish message arrives, OnFinish turns the collider back
 * on, blacks out the light and triggers the follow-up traps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PhotonFirerMgr : TrapCtrlBase
{
    public List<PhotonFirer> PhotonFirers;

    public AudioClip sound;
    public Light mainLight;
    public static int PickColorNum;
    public static Color PickColor;
    public static Color[] colors = new[] { Color.red, Color.cyan, Color.green, Color.yellow, Color.magenta };

    public List<TrapCtrlBase> onFinishTrigger;

    public Collider co;

    private bool finishHandled;

    void Awake()
    {
        mainLight.color = PickColor;
        FacadeMgr.AddMessage(Commands.PhotoColorMgrFinish, this, OnFinish);
    }

    /// <summary>
    /// This runs once for every emitter that finishes. Only the first message of a round
    /// triggers the follow-up traps.
    /// </summary>
    void OnFinish(params object[] parms)
    {
        if (finishHandled)
            return;
        finishHandled = true;
        co.enabled = true;
        mainLight.color = Color.black;
        if (onFinishTrigger != null)
        {
            foreach (var trap in onFinishTrigger)
            {
                trap.Trigger();
            }
        }
    }

    [ContextMenu("FindFires")]
    public void FindFirers()
    {
        PhotonFirers = GetComponentsInChildren<PhotonFirer>().ToList();
    }

    public override void Trigger()
    {
        base.Trigger();
        co.enabled = false;
        finishHandled = false;
        foreach (var item in PhotonFirers)
        {
            item.Trigger();
        }

        SoundManager.PlayEffect(sound, false, transform);
        PickColor = colors[Random.Range(0, colors.Length)];
        mainLight.color = PickColor;
        PickColorNum = 0;
    }

    /// <summary>
    /// The statics live beyond this object, so they are reset here. Otherwise a later scene would
    /// start with the old colour and count.
    /// </summary>
    private void OnDestroy()
    {
        PickColorNum = 0;
        PickColor = Color.black;
        mainLight.color = PickColor;
        FacadeMgr.RemoveMessage(Commands.PhotoColorMgrFinish, this);
    }
}
