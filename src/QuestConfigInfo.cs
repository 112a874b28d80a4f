/*
 * Static cache of quests keyed by name, filled from an ES3 save file; GetQuest loads it when the
 * cache is empty and returns null for unknown names.
 */
using System.Collections.Generic;
public class QuestConfigInfo 
{
    public static Dictionary<string, QuestConfig> quests = new Dictionary<string,QuestConfig>();
    public static void LoadQuests()
    {
        quests = ES3.Load<Dictionary<string, QuestConfig>>(AppConst.questDic, AppConst.QuestSave);
    }

    public static QuestConfig GetQuest(string name)
    {
        if (quests.Count == 0)
        {
            LoadQuests();
        }
        if (quests.ContainsKey(name))
        {
            return quests[name];
        }
        else
        {
           return null;
        }
    }
}
