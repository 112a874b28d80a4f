/*
 * Builds the card-pick screen from the player's card props, lets the player clear the chosen set
 * or leave to the InGame scene, and starts a match with the equipped cards. GetCards fills props
 * once on wake and again on reset. Open spawns one CardPickItem per entry in that order, and reset
 * reuses those items by index. Starting checks that the set is full and that every equipped id
 * still resolves to an owned card, then hands the prop ids to GameController and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PonyTriad.Audio;

using UniRx;

public class CardPickSystem : MUIBase
{
    /// <summary>
    /// Sorted card list; entry i belongs to the item in cards[i].
    /// </summary>
    private List<EquipData> props;
    public Transform layout;
    public Button leaveButton;
    public Button start;
    public Button reset;
    public List<GameObject> cards;
    public Transform showLayout;
    public List<GameObject> showCards;

    public override void OnAwake()
    {
        base.OnAwake();
        showCards = new List<GameObject>();
        cards = new List<GameObject>();
        leaveButton.OnClickAsObservable().Subscribe(Value =>
            {
                FacadeMgr.sceneMgr.LoadSceneAsync("InGame");
            })
            .AddTo(this);

        GetCards();

        FacadeMgr.gameData.EquipedCards.ObserveEveryValueChanged(x => x).Subscribe(x =>
            {
                OnEquipChanged(x);
            })
            .AddTo(this);
        reset.OnClickAsObservable().Subscribe(value =>
         {
             if (FacadeMgr.gameData.EquipedCards != null)
             {
                 // Each equipped id is passed back to AddCard, then the list is rebuilt and every
                 // item gets its data again with its mark cleared.
                 foreach (var card in FacadeMgr.gameData.EquipedCards)
                 {
                     FacadeMgr.gameData.AddCard(card);

                 }
             }

             GetCards();
             // Any exception while refreshing items is caught and logged, and the later items are
             // left as they were.
             try
             {
                 for (int i = 0; i < props.Count; i++)
                 {
                     var item = cards[i].GetComponent<CardPickItem>();
                     item.cardData.Value = props[i];
                     item.OnValueChange(props[i]);
                     item.ResetEquip();
                 }

             }
             catch (Exception)
             {
                 Debug.Log("error");
             }





         }).AddTo(this);
        start.OnClickAsObservable().Subscribe(Value =>
            {
                // An incomplete set stops here with localized message 90015.
                if (!FacadeMgr.gameData.FullCard())
                {
                    FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90015));
                    return;
                }
                GameController.Instance.playerCards = new List<string>();

                //检查身上带的卡牌是否都拥有
                for (int i = 0; i < FacadeMgr.gameData.EquipedCards.Length; i++)
                {
                    // A slot whose id no longer resolves to an owned card is set to 0 and the
                    // start is aborted, so the loop below runs only when every lookup succeeds.
                    var temp = FacadeMgr.gameData.EquipedCards[i];
                    var equip = FacadeMgr.gameData.GetEquip(temp);
                    if (equip == null)
                    {
                        FacadeMgr.gameData.EquipedCards[i] = 0;
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90015));
                        return;
                    }
                }

                foreach (var card in FacadeMgr.gameData.EquipedCards)
                {
                    var equip = FacadeMgr.gameData.GetEquip(card);
                    GameController.Instance.playerCards.Add(equip.GetProp().Id);
                }
                GameController.Instance.StartGame();

                Close();
            })
            .AddTo(start);

        SoundManager.BgmSource.clip = null;
    }

    private void GetCards()
    {
        props = FacadeMgr.gameData.GetPropDataByType(GameTypes.PropFuc.卡片);
        // Highest equipLevel first; ties put equipped cards first, because true sorts above false
        // in descending order. Null entries and props with no config rank as level 0, and a prop
        // with no config also logs an error. Example: of two level-3 cards where one is equipped,
        // the equipped one is listed first.
        props = props.OrderByDescending(x =>
        {
            if (x != null)
            {
                if (x.GetProp() != null)
                {
                    return x.GetProp().equipLevel;
                }

                Debug.LogError("This Prop Not Exist" + x.propId);
                return 0;
            }
            else
            {
                return 0;
            }
        }).ThenByDescending(x => FacadeMgr.gameData.EquipedCards != null && FacadeMgr.gameData.EquipedCards.Contains(x.id))
            .ToList();
    }

    void OnEquipChanged(long[] x)
    {

    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // Items spawned earlier are reset before new ones are spawned, and each new item is added
        // to cards in props order.
        Utility.ResetCache(cards);
        Utility.Instance.CreateFrameDo(props.Count, index =>
        {
            var obj = ResourceMgr.CreateUIPrefab("CardPickSystem/CardGameCard", layout);
            cards.Add(obj);
            obj.GetComponent<CardPickItem>().cardData.Value = props[index];
        });
    }
}
