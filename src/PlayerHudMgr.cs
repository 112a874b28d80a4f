/*
 * Maintains a HUD item for each character in the fighting team and reuses items by character id.
 * Several team and item messages trigger a refresh, but a refresh is skipped while the HUD is
 * hidden. Battle-start messages hide the whole HUD. In a single-character battle only that one
 * character's item is shown; otherwise one item is shown per on-fight character that has character
 * data.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerHudMgr : MonoBehaviour
{
    public GameObject playerHudItem;
    /// <summary>
    /// Maps each character id to its HUD item. Items are created once and kept for reuse, even
    /// while hidden.
    /// </summary>
    public Dictionary<long, PlayerHudItem> players = new Dictionary<long, PlayerHudItem>();
    public Transform hud;
    /// <summary>
    /// Copied onto each new item, where it is passed on to the recovery screen.
    /// </summary>
    public bool IsInBattle;


    // Start is called before the first frame update
    void Start()
    {
        FacadeMgr.AddMessage(Commands.TeamItemSelected, this, RefreshItems);
        FacadeMgr.AddMessage(Commands.OnUseProp, this, RefreshItems);
        FacadeMgr.AddMessage(Commands.CharacterOnFightReplace, this, RefreshItems);
        FacadeMgr.AddMessage(Commands.ContentSystemClose, this, RefreshItems);
        FacadeMgr.AddMessage(Commands.RefreshStatuSystems, this, RefreshItems);
        FacadeMgr.AddMessage(Commands.OnTeamSystemClose, this, RefreshItems);
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStartBattle);
        FacadeMgr.AddMessage(Commands.OnRoundBattleStart, this, OnStartBattle);
        Refresh();
    }

    private void OnStartBattle(object[] parms)
    {
        // Once hidden here, `RefreshItems` ignores later messages until something reactivates this
        // object.
        gameObject.SetActive(false);
    }

    private void RefreshItems(object[] parms)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        Refresh();
    }

    void Refresh()
    {
        

        // Every item is hidden first, so characters no longer on the team stay hidden. Current
        // characters are then fed again through `SetView`.
        foreach (var item in players)
        {
            item.Value.gameObject.SetActive(false);
        }

        // The single-battle branch applies only when `IsInBattle` is set and the battle's monster
        // config asks for that mode.
        if (IsInBattle && SimBattle.Instance.monsterConfig != null && SimBattle.Instance.monsterConfig.battleControllerType == BattleControllerType.SigleBattle)
        {
            if (FacadeMgr.gameData.sigleFight != null)
            {
                if (FacadeMgr.gameData.mapCharacterInfos.ContainsKey(FacadeMgr.gameData.sigleFight.Value))
                {
                    CharacterData data = FacadeMgr.gameData.mapCharacterInfos[FacadeMgr.gameData.sigleFight.Value];
                    if (players.ContainsKey(FacadeMgr.gameData.sigleFight.Value))
                    {
                        // An existing item for the single fighter is refreshed, and the method
                        // returns without touching the normal team list.
                        players[FacadeMgr.gameData.sigleFight.Value].SetView(data);
                        return;
                    }
                    PlayerHudItem pi = ResourceMgr.CreateUIPrefab(playerHudItem, hud, false).GetComponent<PlayerHudItem>();
                    pi.isInBattle = IsInBattle;
                    pi.SetView(data);
                    players.Add(FacadeMgr.gameData.sigleFight.Value, pi);
                }
            }
            // This return is reached even when the single fighter has no entry or no data, which
            // leaves every item hidden.
            return;
        }

        foreach (var item in FacadeMgr.gameData.onfightDatas)
        {
            // Empty team slots and ids without character data are skipped.
            if (item != null && FacadeMgr.gameData.mapCharacterInfos.ContainsKey(item.Value))
            {
                CharacterData data = FacadeMgr.gameData.mapCharacterInfos[item.Value];

                if (players.ContainsKey(item.Value))
                {
                    players[item.Value].SetView(data);
                    continue;
                }
                PlayerHudItem pi = ResourceMgr.CreateUIPrefab(playerHudItem, hud, false).GetComponent<PlayerHudItem>();
                pi.isInBattle = IsInBattle;
                pi.SetView(data);
                players.Add(item.Value, pi);
            }
        }
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.TeamItemSelected, this);
        FacadeMgr.RemoveMessage(Commands.OnUseProp, this);
        FacadeMgr.RemoveMessage(Commands.CharacterOnFightReplace, this);
        FacadeMgr.RemoveMessage(Commands.ContentSystemClose, this);
        FacadeMgr.RemoveMessage(Commands.RefreshStatuSystems, this);
        FacadeMgr.RemoveMessage(Commands.OnTeamSystemClose, this);
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
        FacadeMgr.RemoveMessage(Commands.OnRoundBattleStart, this);
        // Only the map is cleared here. The item objects themselves are left as they are.
        players.Clear();
    }

}
