/*
 * Opens the ContentEvent UI with the current event and node, the sprite, the selections and
 * HideShow. In Debug mode the raw content string is shown. Otherwise the text comes from
 * Localization using contentId.
 */
using HutongGames.PlayMaker;
using UnityEngine;

using System;

[SerializeField]
public class EventSelections
{
    public String transitionCondition;
    public String luaEventCompare;
    public string selectSelect;
    public FsmInt localizationId;
}

public class EventContentShow : FsmStateAction
{
    public Sprite sprite;
    public string content;
    public FsmInt contentId;
    public EventSelections[] selects;
    public bool HideShow;
    public override void OnEnter()
    {
        base.OnEnter();
        if (MonoSingleton<FacadeMgr>.Instance.Debug)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.ContentEvent, FacadeMgr.gameData.currentPassEvent, FacadeMgr.gameData.currentPassNode, sprite, content, selects, HideShow);
        }
        else
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.ContentEvent, FacadeMgr.gameData.currentPassEvent, FacadeMgr.gameData.currentPassNode, sprite, Localization.Get(contentId.Value), selects, HideShow);
        }
    }
}
