/*
 * Builds random characters by filling a new CharacterData with a random sex, name, quality and,
 * for CreateCharacterData, job. Both creators pass the quality number to ReSimulationData, which
 * rolls base stats, element values and growth values. Higher quality shifts every roll range
 * upward. Stat names are written by reflection, so each string in the lists must match a public
 * field of Attribtues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterDataMgr
{
    /// <summary>
    /// 编辑器使用创建器
    /// </summary>
    /// <returns></returns>
    public static CharacterData EditorCreator(long idIndex, int sex)
    {
        CharacterData characterData = new CharacterData();
        characterData.tempId = idIndex;

        characterData.sex = sex;
        string firstName = CharacterData.GenerateSurname(characterData.sex).ToString();

        characterData.cnName = firstName;
        // Int Random.Range excludes the upper bound, so only quality values 0, 1 and 2 are
        // produced here. The job is left at its default.
        characterData.battleInfo.Quality = (GameTypes.QualityType)UnityEngine.Random.Range(0, 3);

        characterData.battleInfo.exp = 0;
        var qualityvalue = (int)characterData.battleInfo.Quality;

        ReSimulationData(characterData.battleInfo, qualityvalue);

        return characterData;
    }

    public static void ReSimulationData(BattleData battle, float qualityvalue)
    {
        battle.att = new Attribtues();

        // Each Vector2 holds a min and max that rise with quality. At quality 2: HP 250 to 550,
        // high stats 29 to 44, low stats 18 to 33, and remaining stats 4 to 14.
        Vector2 maxhp = new Vector2((200) + (qualityvalue) * 25, (500) + (qualityvalue) * 25);
        Vector2 higher = new Vector2((15) + (qualityvalue) * 7, (30) + (qualityvalue) * 7);
        Vector2 lower = new Vector2((10) + (qualityvalue) * 4, (25) + (qualityvalue) * 4);
        Vector2 remain = new Vector2((0.0f) + (qualityvalue) * 2, (10) + (qualityvalue) * 2);


        battle.att.MAXHP += (int)UnityEngine.Random.Range(maxhp.x, maxhp.y);

        battle.att.HIT += UnityEngine.Random.Range(20, 40);
        battle.att.SPD += Math.Round(UnityEngine.Random.Range(1f, 1.5f), 2);

        // APR, MAXAP, and later MAS, MOV, CRIM, HEAL and CURE are fixed values that do not depend
        // on quality.
        battle.att.APR = 3;
        battle.att.MAXAP = 800;




        List<string> atts1 =
         new List<string>() { "ATK", "MAG", "RDM", "RST", "ADV" };

        var type = (battle.att.GetType());
        // One or two of the five stats get the high range, zero to two more get the low range, and
        // the rest get the remaining range. Removing each chosen name prevents a stat from being
        // rolled twice.
        int highernum = UnityEngine.Random.Range(1, 3);
        int lownum = UnityEngine.Random.Range(0, 3);
        for (int i = 0; i < highernum; i++)
        {
            int index = UnityEngine.Random.Range(0, atts1.Count);

            type.GetField(atts1[index]).SetValue(battle.att, Math.Round(UnityEngine.Random.Range(higher.x, higher.y), 0));
            atts1.RemoveAt(index);
        }



        for (int i = 0; i < lownum; i++)
        {
            int index = UnityEngine.Random.Range(0, atts1.Count);
            type.GetField(atts1[index]).SetValue(battle.att, Math.Round(UnityEngine.Random.Range(lower.x, lower.y), 0));
            atts1.RemoveAt(index);
        }

        // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
        for (int i = atts1.Count - 1; i >= 0; i--)
        {
            type.GetField(atts1[i]).SetValue(battle.att, Math.Round(UnityEngine.Random.Range(remain.x, remain.y), 2));
            atts1.RemoveAt(i);


        }

        Vector2 attbetter = new Vector2((200) + (qualityvalue) * 50, (500) + (qualityvalue) * 50);
        float totallen = UnityEngine.Random.Range(attbetter.x, attbetter.y);
        List<string> elements = new List<string>() { "Wind", "Fire", "Lighting", "Ground", "Water", "Holy", "Dark", "Time" };
        // Each pass sets one random element and subtracts 100 from totallen, stopping once it
        // falls below 0. Example: totallen 350 gives four elements, and at most all eight are set.
        while (true)
        {
            if (elements.Count == 0)
            {
                break;
            }
            int index = UnityEngine.Random.Range(0, elements.Count);
            // A value from 0 to 100 divided by one from 100 to 500 gives 0 to 1, rounded to two
            // decimals.
            float par = ((UnityEngine.Random.Range(0f, 100f) / (UnityEngine.Random.Range(100f, 500f))));

            type.GetField(elements[index]).SetValue(battle.att, Math.Round(par, 2));
            elements.RemoveAt(index);
            totallen -= 100;
            if (totallen < 0)
            {
                break;
            }
        }

        ///////////////////////////////////////////////////////////////
        Vector2 higher1 = new Vector2((4.5f) + (qualityvalue) * 0.6f, (6.5f) + (qualityvalue) * 0.6f);


        Vector2 lower1 = new Vector2((2.5f) + (qualityvalue) * 0.3f, (4) + (qualityvalue) * 0.3f);
        Vector2 remain1 = new Vector2((0.5f) + (qualityvalue) * 0.1f, (1) + (qualityvalue) * 0.1f);
        Vector2 HpAcc = new Vector2((25) + (qualityvalue) * 25, (40) + (qualityvalue) * 25);

        battle.att.SPDAcc = Math.Round(0.01f, 2);
        battle.att.HpAcc = Math.Round(UnityEngine.Random.Range(HpAcc.x, HpAcc.y));


        // Every name in this list receives a value in one of the three loops below: one or two at
        // the high range, up to two at the low range, and the rest at the remaining range, each
        // rounded to one decimal.
        List<string> atts = new List<string>() { "HpAcc", "ATKAcc", "MAGAcc", "RDMAcc", "RSTAcc", "ADVAcc" };
        highernum = UnityEngine.Random.Range(1, 3);
        for (int i = 0; i < highernum; i++)
        {
            int index = UnityEngine.Random.Range(0, atts.Count);

            type.GetField(atts[index]).SetValue(battle.att, Math.Round(UnityEngine.Random.Range(higher1.x, higher1.y), 1));
            atts.RemoveAt(index);
        }
        lownum = UnityEngine.Random.Range(0, 3);
        for (int i = 0; i < lownum; i++)
        {
            int index = UnityEngine.Random.Range(0, atts.Count);
            type.GetField(atts[index]).SetValue(battle.att, Math.Round(UnityEngine.Random.Range(lower1.x, lower1.y), 1));
            atts.RemoveAt(index);
        }

        for (int i = atts.Count - 1; i >= 0; i--)
        {
            type.GetField(atts[i]).SetValue(battle.att, Math.Round(UnityEngine.Random.Range(remain1.x, remain1.y), 1));
            atts.RemoveAt(i);


        }
        ////////////////////////////////////////
        battle.att.MAS = 1;
        // SPR is rolled from 0.3 to 1 and CRI from 0 to 0.15, both without rounding.
        battle.att.SPR = UnityEngine.Random.Range(0.3f, 1f);
        battle.att.CRI = UnityEngine.Random.Range(0, 0.15f);
        battle.att.MOV = 3.5f;
        battle.att.CRIM = 2;
        battle.att.HEAL = 1;
        battle.att.CURE = 1;
    }
    /// <summary>
    /// 创建人物数据
    /// </summary>
    /// <returns></returns>
    public static CharacterData CreateCharacterData(long idIndex)
    {
        CharacterData characterData = new CharacterData();
        characterData.tempId = idIndex;

        // A successful roll gives sex 0, which selects the female name list.
        characterData.sex = Utility.Roll(0.5f) ? 0 : 1;
        string firstName = CharacterData.GenerateSurname(characterData.sex).ToString();

        characterData.cnName = firstName;
        // Quality and job are rolled across the count that GameTypes.GetNumbers reports for each
        // enum.
        characterData.battleInfo.Quality = (GameTypes.QualityType)UnityEngine.Random.Range(0, GameTypes.GetNumbers(typeof(GameTypes.QualityType)));

        characterData.battleInfo.exp = 0;


        characterData.battleInfo.job = (GameTypes.JobType)UnityEngine.Random.Range(0, GameTypes.GetNumbers(typeof(GameTypes.JobType)));

        var qualityvalue = (int)characterData.battleInfo.Quality;

        ReSimulationData(characterData.battleInfo, qualityvalue);

        return characterData;
    }
}
