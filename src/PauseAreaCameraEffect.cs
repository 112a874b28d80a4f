/*
 * Slides this object along local X to 0 when the game pauses and back to 10 on resume, each over
 * one second.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;
public class PauseAreaCameraEffect : MonoBehaviour
{
    void Start()
    {
        FacadeMgr.AddMessage(GameTypes.Commands.OnEnterPause, this, OnPause);
        FacadeMgr.AddMessage(GameTypes.Commands.OnExitPause, this, OnExitPause);
    }

    private void OnExitPause(object[] parms)
    {
        // SetUpdate(true) makes the tween ignore Time.timeScale, so it still moves when time is
        // stopped.
        transform.DOLocalMoveX(10, 1).SetUpdate(true);
    }

    private void OnPause(object[] parms)
    {

        transform.DOLocalMoveX(0, 1).SetUpdate(true);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(GameTypes.Commands.OnEnterPause, this);
        FacadeMgr.RemoveMessage(GameTypes.Commands.OnExitPause, this);
    }
}
