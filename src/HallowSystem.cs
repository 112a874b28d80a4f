/*
 * The hallow window. OnAwake builds one HallowCard per HallowConfig.Hallows entry and subscribes
 * to hallow messages: a release refreshes all cards, and a hallow change closes the window. Open
 * marks a hallow as first found when given exactly two parameters, then refreshes every card.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using Boo.Proto;

public class HallowSystem : MUIBase
{
    public Transform layout;
    public Button close;

    public GameObject cardPrefab;

    Dictionary<string, HallowCard> HallowCards;

    public override void OnAwake()
    {
        base.OnAwake();
        HallowCards = new Dictionary<string, HallowCard>();

        close.onClick.AddListener(() => { Close(); });

        foreach (var kv in HallowConfig.Hallows)
        {
            HallowCard hallowCard = ResourceMgr.CreateUIPrefab(cardPrefab, layout).GetComponent<HallowCard>();
            hallowCard.SetView(HallowConfig.GetConfig(kv.Key));
            HallowCards.Add(kv.Key, hallowCard);
        }

         command.AddMessage(Commands.HallowChanged, this, OnHallowChanged);
        command.AddMessage(Commands.HallowRelease, this, OnRelease);

        var tips = PropTips.Instance;
    }

    void OnRelease(object[] parms)
    {
        RefreshCards();
    }

    void OnHallowChanged(object[] parms)
    {
        Close();
    }

    void RefreshCards()
    {
        // Each card is refreshed with whether its key is released.
        Utility.Instance.CreateFrameDo(HallowCards, (key, hallowCard) =>
         {
             hallowCard.Refresh(FacadeMgr.gameData.IsReleaseHallow(key));
         });
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        if (parms.Length==2)
        {
            // The second parameter is the hallow key; the first is not read here.
            var key = parms[1].ToString();
            FacadeMgr.gameData.FirstFindHallow(key);
        }

        RefreshCards();
    }

    public override void Close(params object[] parms)
    {
        base.Close(parms);
        // Sends TipObjExit so a tip opened from a card does not stay after the window closes.
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
