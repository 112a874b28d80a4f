/*
 * Lets the player pick a difficulty, stored as the button index in FacadeMgr.gameData.levelSelect,
 * and broadcasts OnStartCreateButtonClick when Start is pressed.
 */
using System.Collections.Generic;
using DG.Tweening;
using SydaVan.Achievement.NewbieGuide;
using UnityEngine;
using UnityEngine.UI;

public class DifficultySelection : MUIBase
{
    public List<Button> diffbtns;

    public Button StartBttn;

    public override void OnAwake()
    {
        base.OnAwake();

        var close = Utility.FindChild<Button>(transform, "Close");
        close.onClick.AddListener(() => { Close(); });
        StartBttn.onClick.AddListener(() => { FacadeMgr.BoardMessage(Commands.OnStartCreateButtonClick, this); });
        for (var i = 0; i < diffbtns.Count; i++)
        {
            // A copy made on each pass, so each listener keeps its own index rather than the final
            // value of i.
            var temp = i;
            diffbtns[i].onClick.AddListener(() =>
            {
                Utility.CreateSelecting(diffbtns[temp].transform, "selecting");
                PickDifficulty(temp);
            });
        }

        // Selects index 0 and its highlight by default when the window wakes.
        diffbtns[0].onClick.Invoke();
    }

    public void PickDifficulty(int index)
    {
        FacadeMgr.gameData.levelSelect = index;
    }
}
