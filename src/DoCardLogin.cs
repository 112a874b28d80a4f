/*
 * Shows or hides a card button from the saved flag of its current card group, and plays that group
 * when the button is clicked while the flag is set. It subscribes to the refresh-card-button
 * message in Start and unsubscribes in OnDestroy. As a result, ChangeCardGroupState's broadcast
 * re-evaluates its visibility.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DoCardLogin : MonoBehaviour
{
    public Button loginBtn;
    public Button cardBtn;
    public string currentCardGroup;

    void Start()
    {
        FacadeMgr.AddMessage(Commands.RefreshCardBtnState, this, OnRefresh);
        cardBtn.onClick.AddListener(() =>
        {
            // Re-checks the flag at click time, so a button still showing after the group was
            // switched off does nothing.
            if (FacadeMgr.gameData.GetCardCharacterSave(currentCardGroup))
                FacadeMgr.gameData.PlayCardUseGroup(currentCardGroup);
        });
    }

    void OnRefresh(params object[] parms)
    {
        cardBtn.gameObject.SetActive(FacadeMgr.gameData.GetCardCharacterSave(currentCardGroup));
    }

    /// <summary>
    /// Retargets the button to a new group; later refreshes and clicks use this name.
    /// </summary>
    public void SetCardBtnState(string eventName)
    {
        currentCardGroup = eventName;
        Debug.Log(currentCardGroup);
        cardBtn.gameObject.SetActive(FacadeMgr.gameData.GetCardCharacterSave(eventName));
    }

    void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.RefreshCardBtnState, this);
    }
}
