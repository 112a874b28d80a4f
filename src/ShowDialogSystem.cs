/*
 * PlayMaker action that opens the DialogSystem UI, passing the action itself and the FSM's
 * AudioName integer.
 */
using System;
using System.Diagnostics;
using DG.Tweening;
using Doozy.Engine.UI;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using UniRx;
using Mgr;
using UnityEngine.Events;

public class ShowDialogSystem : FsmStateAction
{
    public string message;
    public FsmInt messageId;
    public int charId=0;
    public DialogSystem.ShowMode showMode;


    public bool clickClose;
    public bool noNextEvent=false;
    public bool changeBgDir;
    public float duration;
    public bool hideView;
    public bool dirClickNext;
    public bool hideName;
    public float BgFade=1;
    public bool block = true;

    public override void OnEnter()
    {
        base.OnEnter();
        var aid = Fsm.GetFsmInt("AudioName");
        FacadeMgr.uiMgr.OpenUI(SystemType.DialogSystem, this,aid.Value);
        // Incremented after use so the next dialog in this FSM gets the following value, e.g. 4 is
        // passed and 5 stored.
        aid.Value++;
    }
}
