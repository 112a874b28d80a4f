/*
 * Card pool for one AI card group. InitCardlevelData fills the pool from the group config and the
 * player's saved collection, and copies the owned counts. GetRandomCard then draws from the pool
 * and uses those counts to use up owned cards. Init must run first, because ownerSave is only
 * created there.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CardList", menuName = "Pony Triad/Card List")]
public class CardLevelData : ScriptableObject
{
    [Range(1, 10)] [SerializeField]public int level;
    [SerializeField]public List<CardData> cardDataArray;
    public Dictionary<string, int> ownerSave;
    /// <summary>
    /// 获取一个随机的卡牌
    /// </summary>
    /// <returns></returns>
    public CardData GetRandomCard()
    {
        // Entries whose propId has no owned count are never removed, so they can be drawn again
        // and again.
        int index = Random.Range(0, cardDataArray.Count);
        var card = cardDataArray[index];
        if (ownerSave.ContainsKey(card.propId ))
        {
             // Owned cards are used up by count. An id owned twice is decremented on its first
             // draw, then removed from the pool and the counts on its second. Because the count is
             // keyed by propId, the drawn entry is removed whether it came from config or from the
             // collection.
             if (ownerSave[card.propId]==1)
            {
                cardDataArray.RemoveAt(index);
                ownerSave.Remove(card.propId);
            }
            else
            {
                ownerSave[card.propId] -= 1;
            }
        }
        return card;
    }
    /// <summary>
    /// 生成一定等级的牌池
    /// </summary>
    /// <param name="groupAiConfig"></param>
    /// <returns></returns>
    public void InitCardlevelData(CardGroupAIConfig groupAiConfig)
    {
        //Load或者创建用户卡组数据
        var playSave = FacadeMgr.gameData.CreatePlayerCardSave(groupAiConfig.Id);
        cardDataArray = new List<CardData>();
        for (int i = 0; i < groupAiConfig.cards.Count; i++)
        {
            // Only config cards with num 0 enter the pool here; other entries are skipped.
            if (groupAiConfig.cards[i].num == 0)
            {
                var prop = ConfigInfo.GetProp(groupAiConfig.cards[i].card);
                CardData cardData = new CardData();
                cardData.powerUp = (CardPower)prop.cardPower.up;
                cardData.powerLeft = (CardPower)prop.cardPower.left;
                cardData.powerRight = (CardPower)prop.cardPower.right;
                cardData.powerDown = (CardPower)prop.cardPower.down;
                cardData.cnName = prop.Name;
                cardData.egName = prop.Name;
                cardData.propId = prop.Id;
                cardData.Quality = prop.quality;
                cardData.spriteIcon = prop.iconPath;
                cardData.des = prop.Desc;
                cardDataArray.Add(cardData);
            }
        }
        // Each owned card type adds one entry, whatever its count; the count is kept in ownerSave
        // instead.
        foreach (var item in playSave.ownerCard)
        {
            var prop = ConfigInfo.GetProp(item.Key);
            CardData cardData = new CardData();
            cardData.powerUp = (CardPower)prop.cardPower.up;
            cardData.powerLeft = (CardPower)prop.cardPower.left;
            cardData.powerRight = (CardPower)prop.cardPower.right;
            cardData.powerDown = (CardPower)prop.cardPower.down;
            cardData.cnName = prop.Name;
            cardData.egName = prop.Name;
            cardData.propId = prop.Id;
            cardData.Quality = prop.quality;
            cardData.spriteIcon = prop.iconPath;
            cardData.des = prop.Desc;
            cardDataArray.Add(cardData);
        }
        // A fresh dictionary, so the decrements in GetRandomCard leave the player's save data
        // untouched.
        ownerSave = new Dictionary<string, int>();
        foreach (var item in playSave.ownerCard)
        {
            ownerSave.Add(item.Key,item.Value);
        }
        foreach (var item in cardDataArray)
        {
            Debug.Log(item.cnName);
        }
        this.level = groupAiConfig.level;
    }
}
