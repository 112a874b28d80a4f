/*
 * PlayMaker action that calls SoundManager.PlayBGM with its name and duration on state entry.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayBGM : FsmStateAction
{
    public string name;
    public float duration;

    public override void OnEnter()
    {
        SoundManager.PlayBGM(name, duration);
    }
}
