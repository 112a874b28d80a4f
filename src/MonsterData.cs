/*
 * One monster entry of a MonsterConfig: which character spawns in which wave (GroupId), how often
 * and how fast, how strong it is shown, when it appears and what it drops.
 */
using System.Collections.Generic;

public class MonsterData
{
    public int GroupId;
    public int monsterId;
    public MonsterLvType MonsterLvType;
    public int spwanCount = 1;
    public float spwanDelayTime = 1;
    public bool startSwapn;
    public float percentAppear = 100;
    public string triggerCondition;
    public List<MonsterGroupDropConfig> monsterDrops = new List<MonsterGroupDropConfig>();
}
