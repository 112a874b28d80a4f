/*
 * A message banner that fades in on a message command and types the text over two seconds. It
 * fades out four seconds after the pointer leaves, an exit command arrives, or showing is switched
 * off. Messages are ignored while MeloShow.Show is false, which a battle start sets.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MeloMessage : MonoBehaviour
{
    public Text message;
    public CanvasGroup cg;
    private Tween cgfade;
    private IDisposable timer;
    private Tween t;

    private void Awake()
    {
        FacadeMgr.AddMessage(Commands.OnMeloMessage, this, OnMessage);
        FacadeMgr.AddMessage(Commands.OnExitMeloMessage, this, OnExitMessage);
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStart);

        // The panel starts hidden. UniRx sends the current value (true) on subscribe, so the
        // handler acts only once Show turns false.
        message.text = "";
        MeloShow.StartShow();
        MeloShow.Show.Subscribe(x =>
        {
            if (!x)
            {
                PointerExit();
            }
        }).AddTo(this);
        cg.alpha = 0;
    }

    private void OnStart(params object[] parms)
    {
        MeloShow.StopShow();
    }

    private void OnExitMessage(params object[] parms)
    {
        PointerExit();
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnMeloMessage, this);
        FacadeMgr.RemoveMessage(Commands.OnExitMeloMessage, this);
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
    }

    public void PointerExit()
    {
        if (timer != null)
        {
            timer.Dispose();
        }

        // Each call restarts the four-second countdown, so repeated exits delay the fade instead
        // of stacking fades.
        timer = Observable.Timer(System.TimeSpan.FromSeconds(4)).Subscribe(x => { HideCavas(); }).AddTo(this);
    }

    private void HideCavas()
    {
        if (cgfade != null)
        {
            cgfade.Kill();
        }

        // SetUpdate(true) runs the fade on unscaled time, so it still plays while the time scale
        // is zero.
        cgfade = cg.DOFade(0, 0.5f).SetUpdate(true);
    }

    private void OnMessage(params object[] parms)
    {
        if (!MeloShow.Show.Value)
        {
            return;
        }

        // Only the first parameter is shown. A new message cancels a pending fade-out and clears
        // text that is still typing before starting over.
        if (parms.Length >= 1)
        {
            if (timer != null)
            {
                timer.Dispose();
            }

            if (t != null)
            {
                t.Kill();
                message.text = "";
            }

            if (cgfade != null)
            {
                cgfade.Kill();
            }

            cg.DOFade(1, 0.5f).SetUpdate(true);
            t = message.DOText(parms[0].ToString(), 2).SetUpdate(true);
        }
    }
}
