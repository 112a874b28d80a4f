/*
 * Keeps a character equipment panel in sync with game data, with one view for the single-fight
 * character and a list of views for the fight team, refreshed when the object is enabled and
 * whenever the team system closes.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using  DG.Tweening;

public class CharacterStatus : MonoBehaviour
{
    public CharacterViewItem sigalFight;
    public List<CharacterViewItem> teamFight;
    private void Awake()
    {
        FacadeMgr.AddMessage(Commands.OnTeamSystemClose,this,OnTeamSystemExit);
    }

    void OnTeamSystemExit(params object[] parms)
    {
        ShowCharacterEquips();
    }

    void ShowCharacterEquips()
    {
        this.sigalFight.SetCharacterData(FacadeMgr.gameData.GetSingleFight());
        // Every team view is cleared first so that views beyond the current team size end up
        // empty. The fill loop below expects the team to have no more members than teamFight has
        // views.
        foreach (CharacterViewItem viewItem in teamFight)
        {
            viewItem.SetCharacterData(null);
        }
        List<CharacterData> fightTeams = FacadeMgr.gameData.GetFightTeams();
        for (int i = 0; i < fightTeams.Count; i++)
        {
            teamFight[i].SetCharacterData(fightTeams[i]);
        }
    }
    private void OnEnable()
    {
        ShowCharacterEquips();
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnTeamSystemClose,this);
    }
}
