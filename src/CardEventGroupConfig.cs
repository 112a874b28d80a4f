/*
 * Config types for card play. Event groups and AI card decks are loaded from ES3 save files into
 * dictionaries, and SingleCardSave pairs a card id with a count.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using MiniExcelLibs;
using F8Framework.Core;

public class CardEventGroupConfig
{
    public string id;
    public List<string> eventConfigs;
    public ExcuteProcesingType excuteProcesingType;
    public static Dictionary<string, CardEventGroupConfig> cardeventGroups = new Dictionary<string, CardEventGroupConfig>();
    public static CardEventGroupConfig GetConfig(string id)
    {
        // The whole group table is loaded once, while the dictionary is empty; an unknown id then
        // throws KeyNotFoundException from the indexer.
        if (CardEventGroupConfig.cardeventGroups.Count == 0)
        {
            cardeventGroups = ES3.Load<Dictionary<string, CardEventGroupConfig>>(AppConst.cardDic, AppConst.CardDicSave);

        }
        return CardEventGroupConfig.cardeventGroups[id];
    }
}
public class SingleCardSave
{
    public int num;
    public string card;
    public SingleCardSave()
    {
    }
    public SingleCardSave(int num, string card)
    {
        this.num = num;
        this.card = card;
    }
}
public class CardGroupAIConfig
{
    public string Id;
    public List<SingleCardSave> cards;
    public int level = 0;
    public string OnWinAddEvent;
    public CardGroupAIConfig()
    {
        cards = new List<SingleCardSave>();
        level = 0;
    }
    /// <summary>
    /// Replaces the shared deck table in ConfigInfo with a fresh load from the save file.
    /// </summary>
    public static void ReloadData()
    {
        ConfigInfo.Instance.CardGroups= ES3.Load<Dictionary<string, CardGroupAIConfig>>(AppConst.cardGroupAIDic, AppConst.CardGroupAISave);
    }
}
