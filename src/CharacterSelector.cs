/*
 * Shows every hero the player can assign as a card and hands the clicked one to the battle setup.
 * Candidates are the single-fight character, each filled fight slot's character and the map
 * characters, deduplicated by id. Cards persist in cards across openings and only get fresh
 * listeners and data. Open decides whether a click fills the single fight or a campaign slot.
 * Changing currentType through PickType rebuilds the cards and filters them again.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelector : MUIBase
{
    public GameObject card;
    public Transform layout;
    public Button closeButton;
    public enum CharacterPickType
    {
        Fight,//出战
        Knight,//骑士
        Magical,//法师
        Archer,//弓箭手
        Priest,//牧师
        All
    }
    ReactiveProperty<CharacterPickType> currentType;

    /// <summary>
    /// Keyed by character id; entries are never removed, so a card is reused whenever that id
    /// appears again.
    /// </summary>
    public Dictionary<long, TeamItem> cards = new Dictionary<long, TeamItem>();
    /// <summary>
    /// 当前为了出战还是
    /// </summary>
    ShowFightType showFightType;

    int index;
    Coroutine coroutine;

    public override void OnAwake()
    {
        base.OnAwake();
        currentType = new ReactiveProperty<CharacterPickType>(CharacterPickType.All);

        // A ReactiveProperty also emits its current value on subscription, so this also runs once
        // during OnAwake.
        currentType.Subscribe(x =>
        {
            CreatePlayerCards();
        }).AddTo(this);


        closeButton.onClick.AddListener(delegate
        {
            Close();
        });
    }


    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // Setting the same value raises no notification, so the explicit rebuild at the end is
        // still needed. If the filter was different, the rebuild this triggers uses the old
        // showFightType and is redone below.
        currentType.Value = CharacterPickType.All;
        showFightType = (ShowFightType)parms[0];

        if (showFightType == ShowFightType.TeamFightType)
        {
            // parms[1] is read only in campaign mode and gives the slot passed to
            // AddFightCharacter.
            index = Utility.CTInt(parms[1]);
        }
        CreatePlayerCards();
    }

    void CreatePlayerCards()
    {
        Dictionary<long, CharacterData> exitsNoCharacter = new Dictionary<long, CharacterData>();

        long singlockFight = FacadeMgr.gameData.sigleFight.Value;
        // The single-fight character is added first, and each later source is skipped when its id
        // is already present, so a hero in several lists gets one card.
        exitsNoCharacter.Add(singlockFight, FacadeMgr.gameData.GetCharacterData(singlockFight));
        foreach (var fight in FacadeMgr.gameData.onfightDatas)
        {
            // -1 marks an empty fight slot.
            if (fight.Value != -1 && !exitsNoCharacter.ContainsKey(fight.Value))
            {
                exitsNoCharacter.Add(fight.Value, FacadeMgr.gameData.GetCharacterData(fight.Value));
            }
        }


        //追加地图角色
        foreach (var mapinfo in FacadeMgr.gameData.mapCharacterInfos)
        {
            if (!exitsNoCharacter.ContainsKey(mapinfo.Key))
            {
                exitsNoCharacter.Add(mapinfo.Key, mapinfo.Value);
            }
        }

        foreach (var p in exitsNoCharacter)
        {
            // Copied into locals so each card's listener keeps its own id and data.
            var targetKey = p.Key;
            var targetValue = p.Value;

            if (!cards.ContainsKey(targetKey))
            {
                var newCard = ResourceMgr.CreateUIPrefab(this.card, layout).GetComponent<TeamItem>();
                newCard.showEquiped = true;
                newCard.btn.onClick.RemoveAllListeners();
                cards.Add(targetKey, newCard);
            }

            // Listeners are cleared on every rebuild so a reused card does not fire both the old
            // assignment and the new one.
            cards[targetKey].btn.onClick.RemoveAllListeners();
            if (showFightType == ShowFightType.SingleFightType)
            {
                cards[targetKey].btn.onClick.AddListener(delegate
                {

                    FacadeMgr.gameData.AddSingleFightCharacter(targetValue);
                    Close();
                });
            }
            else if (showFightType == ShowFightType.TeamFightType)
            {
                cards[targetKey].btn.onClick.AddListener(delegate
                {
                    FacadeMgr.gameData.AddFightCharacter(index, targetValue);
                    Close();
                });
            }
            cards[targetKey].SetData(targetValue);
        }

        foreach (var p in cards)
        {
            var data = FacadeMgr.gameData.GetCharacterData(p.Key);

            if (currentType.Value == CharacterPickType.All)
            {
                p.Value.gameObject.SetActive(true);
            }
            else
            {
                // Compares integer values, so job numbers must follow the enum order: Fight 0,
                // Knight 1, Magical 2, Archer 3, Priest 4. A job of 1 shows only under Knight or
                // All.
                p.Value.gameObject.SetActive((int)data.battleInfo.job == (int)currentType.Value);
            }
        }
    }

    /// <summary>
    /// Takes the enum's integer so a UI event can pass it; All is 5.
    /// </summary>
    public void PickType(int pickType)
    {
        currentType.Value = (CharacterPickType)pickType;
    }

}
