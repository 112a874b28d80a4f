/*
 * Fades a panel in to list what a card event can yield: fishing drops, an NPC's cards, or an
 * event's props and monsters. Three broadcast messages choose the source. Each handler fades the
 * panel in, clears the previous entries, builds one entry per id and fades back out when nothing
 * qualifies. Props are ordered by descending equipLevel. Only one fade tween runs at a time,
 * because each new fade kills the one before.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class CardEventInfoShow : MonoBehaviour
{
    public GameObject propItem;
    public Transform propItemLayout;
    public GameObject enemeyItem;
    public List<GameObject> infosobjs=new List<GameObject>();
    Dictionary<int, int> monsters = new Dictionary<int, int>();
    Dictionary<string, int> props = new Dictionary<string, int>();

    public Transform playerLayout;
    private CanvasGroup cg;
    private Tween Fade;
    /// <summary>
    /// Registered here and removed in OnDestroy; the panel starts invisible.
    /// </summary>
    private void Awake()
    {
       FacadeMgr.AddMessage(GameTypes.Commands.CardEventInfoShow, this, OnCardInfoShow);
       FacadeMgr.AddMessage(GameTypes.Commands.CardEventInfoShowPlayCard, this, OnCardEventShow);
       FacadeMgr.AddMessage(GameTypes.Commands.CardEventInfoShowFished, this, OnCardFishShow);
        cg = GetComponent<CanvasGroup>();
        cg.alpha = 0;
    }

    /// <summary>
    /// parms[1] picks the fishing drop config, whose name is a fixed prefix joined with that value.
    /// Prop ids from all its drop groups are gathered once each through the HashSet.
    /// </summary>
    private void OnCardFishShow(object[] parms)
    {
        Showui();
        Utility.ResetCache(infosobjs);
        if (parms[0] is EventConfig)
        {
            EventConfig info = parms[0] as EventConfig;           
            HashSet<string> showskills = new HashSet<string>();
            string tid = parms[1].ToString();
            foreach (var item in DropConfig.GetConfig("钓鱼_" + tid).dgs)
            {
                foreach (var item2 in item.dropList)
                {
                    showskills.Add(item2.dropPropId);
                }

            }

            var showids = showskills.OrderByDescending(x => ConfigInfo.GetProp(x).equipLevel).ToList();

            foreach (string id in showids)
            {
                CreateProps(id);
            }
            if (showids.Count == 0)
            {
                OnCardInfoHide();
            }
        }
        else
        {
            OnCardInfoHide();
        }
    }
    /// <summary>
    /// With a saved entry for the card name, it shows the owned cards plus configured cards whose
    /// num is 0. Without one, it shows every configured card. Each id appears once either way.
    /// </summary>
    private void OnCardEventShow(object[] parms)
    {
        Showui();
        Utility.ResetCache(infosobjs);
        if (parms[0] is EventConfig)
        {
            HashSet<string> showskills = new HashSet<string>(); 
            EventConfig info = parms[0] as EventConfig;
            bool bnull = false;
            if (FacadeMgr.gameData.NpcCardSave.ContainsKey(info.CardName))
            {
                foreach (var item in FacadeMgr.gameData.NpcCardSave[info.CardName].ownerCard)
                {
                    if (!showskills.Contains(item.Key))
                    {
                        showskills.Add(item.Key);
                    }
                }
                bnull = false;
            }
            else
            {
                bnull = true;
            }
           
            // This local hides the cg field only within this method.
            CardGroupAIConfig cg = ConfigInfo.GetCardGroupAIConfig(info.CardName);          
            if (cg != null)
            {
                foreach (var item in cg.cards)
                {
                    if (bnull)
                    {
                        if (!showskills.Contains(item.card))
                        {
                            showskills.Add(item.card);
                        }
                    }
                    else if(item.num==0&&!showskills.Contains(item.card))
                    {                       
                            showskills.Add(item.card);                            
                    }                    
                }
            }
            var showids = showskills.OrderByDescending(x => ConfigInfo.GetProp(x).equipLevel).ToList();

            foreach (string id in showids)
            {
                CreateProps(id);
            }
            if (showids.Count == 0)
            {
                OnCardInfoHide();
            }

        }
        else
        {
            OnCardInfoHide();
        }
    }

    /// <summary>
    /// Kills the running fade without completing it, so the panel fades out from its current alpha.
    /// </summary>
    private void OnCardInfoHide()
    {
        if (Fade != null)
        {
            Fade.Kill(false);
        }
        Fade = cg.DOFade(0, 0.5f);
    }

    private void OnCardInfoShow(object[] parms)
    {
        Showui();
        Utility.ResetCache(infosobjs);
        ShowDrops(parms);
    }

    /// <summary>
    /// Uses the same kill-then-start order as the hide, so a show cancels a hide in progress.
    /// </summary>
    private void Showui()
    {
        if (Fade != null)
        {
            Fade.Kill(false);
        }
        Fade = cg.DOFade(1, 0.5f);
    }

    /// <summary>
    /// parms[1] selects the drop data within the event. Props come first, sorted by equipLevel,
    /// then monsters as id and count pairs. The panel hides only if both are empty or no drop data
    /// exists.
    /// </summary>
    void ShowDrops(params object[] parms)
    {
        if (parms[0] is EventConfig)
        {
            EventConfig info = parms[0] as EventConfig;
            int eventId = Utility.CTInt(parms[1]);
            FacadeMgr.BoardMessage(GameTypes.Commands.TipObjExit, this);
            EventConfig.EventDropData eventInfo = info.GetEventInfo(eventId);
            if (eventInfo != null)
            {
                var showids = eventInfo.propAmounts.OrderByDescending(x => ConfigInfo.GetProp(x).equipLevel).ToList();

                foreach (string id in showids)
                {
                    CreateProps(id);
                }


                foreach (var item in eventInfo.monsterAmounts)
                {
                    CreateCharacters(item);
                }

                if (eventInfo.monsterAmounts.Count == 0 && eventInfo.propAmounts.Count == 0)
                {
                    OnCardInfoHide();
                }

                // Monster groups are only logged, not shown.
                foreach (var item in eventInfo.monsterGroups)
                {
                    Debug.Log(item);
                }

            }
            else
            {
                OnCardInfoHide();
            }

        }
    }

    /// <summary>
    /// Entries go under playerLayout; Key is the character id and Value the count.
    /// </summary>
    private void CreateCharacters(KeyValuePair<int, int> monsterId)
    {
        var data = ResourceMgr.CreateUIPrefab(enemeyItem, playerLayout, false);
        var i = data.GetComponent<CharacterDataInterator>();
        i.SetConfig(monsterId.Key, monsterId.Value);
        data.SetActive(true);
        infosobjs.Add(data);
    }

    /// <summary>
    /// Each created entry is added to infosobjs, which ResetCache receives on the next message.
    /// </summary>
    void CreateProps(string propId)
    {
        var data = ResourceMgr.CreateUIPrefab(propItem, propItemLayout, false);
        var i = data.GetComponent<PropInterator>();
        i.SetConfig(propId);
        data.SetActive(true);
        infosobjs.Add(data);
    }


    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(GameTypes.Commands.CardEventInfoShow, this);
        FacadeMgr.RemoveMessage(GameTypes.Commands.CardEventInfoShowPlayCard, this);
        FacadeMgr.RemoveMessage(GameTypes.Commands.CardEventInfoShowFished, this);
    }
}
