/*
 * Builds card data from the prop table: each prop whose function is the card type is converted and
 * cached in a static dictionary keyed by prop id. All lookups go through Card, which fills the
 * cache on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using HeathenEngineering.SteamworksIntegration;
using F8Framework.Core;
using System.Linq;
using System.Xml.Serialization;

public class CardConfig
{

    public static Dictionary<string, string> cardXprops = new Dictionary<string, string>();

    public static Dictionary<string, CardData> Card
    {
        get
        {
            // The cache is filled only while it is empty, so if no prop qualifies it stays empty
            // and the prop table is scanned again on every access.
            if (CardConfig.cards.Count == 0)
            {
                var ccs = ConfigInfo.Props.Where(x => x.Value.propfuc == GameTypes.PropFuc.卡片);
                foreach (var a in ccs)
                {
                    CardConfig.cards.Add(a.Key, CardConfig.GetCardData(a.Value));
                }
            }
            return CardConfig.cards;
        }
    }
    static Dictionary<string, CardData> cards = new Dictionary<string, CardData>();
    public string Id;

    /// <summary>
    /// Each of the four card powers is cast from the prop's values, and the prop name goes into
    /// both name fields.
    /// </summary>
    public static CardData GetCardData(PropConfig pc)
    {
        return new CardData()
        {
            powerUp = (CardPower)pc.cardPower.up,
            powerLeft = (CardPower)pc.cardPower.left,
            powerRight = (CardPower)pc.cardPower.right,
            powerDown = (CardPower)pc.cardPower.down,
            cnName = pc.Name,
            egName = pc.Name,
            propId = pc.Id,
            Quality = pc.quality,
            spriteIcon = pc.iconPath,
            des = pc.Desc,

        };

    }

    public static CardData GetCardDataByName(string id)
    {
        return CardConfig.Card[id];
    }
    public static CardData GetCardDataByName(PropConfig pc)
    {
        Debug.Log(pc.Name + " " + CardConfig.Card.Count);
        return CardConfig.Card[pc.Id];
    }
}
