/*
 * On the battle-start message, swaps two object groups and counts down waitSecond on the text,
 * then swaps them back unless the battle-end message arrived first. Message handlers are
 * registered in Start and removed in OnDestroy.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class StartTimer : MonoBehaviour
{
    public GameObject[] activeObject;
    public GameObject[] desObjects;
    public Text timerShow;
    public int waitSecond;


    private bool isfinish = false;
    // Start is called before the first frame update
    void Start()
    {
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStartGame);
        FacadeMgr.AddMessage(Commands.OnEndBattle, this, OnEndBattle);
    }

    private void OnEndBattle(object[] parms)
    {
        isfinish = true;
    }

    private void OnStartGame(object[] parms)
    {
        foreach (var p_obj in activeObject)
        {
            p_obj.SetActive(true);
        }
        foreach (var p_obj in desObjects)
        {
            p_obj.SetActive(false);
        }

        // Interval first fires after one second with x = 0. So with waitSecond 3, the text shows
        // 3, 2, 1, 0 at seconds one to four, and the swap-back happens at second four.
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(
        x =>
        {
            if ((waitSecond - x) >= 0 && timerShow) {
                timerShow.text = string.Format(Localization.Get(1000493), waitSecond - x);
            }

            // isfinish makes the swap-back happen at most once, and never after the battle ends.
            if (x >= waitSecond && !isfinish)
            {
                isfinish = true;
                foreach (var p_obj in activeObject)
                {
                    p_obj.SetActive(false);
                }
                foreach (var p_obj in desObjects)
                {
                    p_obj.SetActive(true);
                }
            }
        }).AddTo(this);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
        FacadeMgr.RemoveMessage(Commands.OnEndBattle, this);
    }
}
