/*
 * Each Trigger moves to the next guide step, putting that step's FSM into its named state; once
 * past the last step, further calls do nothing.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class TrapCtrlGuideTrigger : TrapCtrlBase
{
    [Serializable]
    public class GuideInfo
    {
        public string StateName;
        public PlayMakerFSM fsm;
    }

    public int startIndex = 0;

    public GuideInfo[] GuideInfos;

    public override void Trigger()
    {
        base.Trigger();
        if (startIndex >= GuideInfos.Length)
        {
            return;
        }

        GuideInfo info = GuideInfos[startIndex];
        info.fsm.SetState(info.StateName);
        startIndex++;
    }
}
