/*
 * Before a fight, rolls which monsters of the current level group appear and totals their spawn
 * counts by monster id. It then deals one MonsterCard per distinct id, each onto its own card
 * point in the layout, one every 0.6 seconds. The rolled list goes to gameData.ResetFightMonsters.
 * Two seconds after the last card is dealt, canExit turns on, and the next key press sends
 * "FinishPickCard" once, guarded by passed.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ShowMonsterInfoSystem : MUIBase
{
    List<GameObject> waycards = new List<GameObject>();
    public static List<GameObject> tpoints = new List<GameObject>();
    public Transform center;
    public Transform layout;
    public int num;
    public Text battleModeText;
    public Text battleModeDescription;
    string cardPointPath = "PickWaySystem/CardPoint";
    string wayCard = "ShowMonsterInfoSystem/MonsterCard";
    public bool canExit;
    private bool passed = false;
    public List<MonsterData> monsters = new List<MonsterData>();
    public Dictionary<int,int> monsteramonuts = new Dictionary<int, int>();
    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // tpoints is static, so points left from an earlier open are destroyed before new ones are
        // made.
        for (int i = 0; i < tpoints.Count; i++)
        {
            Destroy(tpoints[i].gameObject);
        }
        
       monsteramonuts.Clear();
        monsters.Clear();
        var monsterConfig = MonsterConfig.GetGroup(FacadeMgr.gameData.LevelGroupId);
        // SigleBattle picks texts 90156/90158, any other type picks 90157/90159.
        bool isMany = monsterConfig.battleControllerType == BattleControllerType.SigleBattle;
        battleModeText.text = isMany ? Localization.Get(90156) : Localization.Get(90157);
        battleModeDescription.text = isMany ? Localization.Get(90158) : Localization.Get(90159);
       
         NormalMonsters(monsterConfig);
        
        Utility.ResetCache(tpoints);
        Utility.ResetCache(waycards);
        // There is one slot per distinct id, not per roll. For example, rolls of id 5 count 2, id
        // 5 count 1 and id 7 count 1 give {5:3, 7:1} and num 2.
        num = monsteramonuts.Count;
        for (int i = 0; i < num; i++)
        {
            var temp=ResourceMgr.CreateUIPrefab(cardPointPath, layout, false);
            tpoints.Add(temp);
        }

        canExit = false;
        passed = false;
        var showview = monsteramonuts.ToList();
        // The callback gets index i. Card i starts at x -1000, tweens to slot i over one second,
        // then shakes. Key and count come from showview in dictionary order.
        Utility.Instance.CreateFrameDo(num, 0.6f, (i) =>
        {
            var wayCards=ResourceMgr.CreateUIPrefab(wayCard, this.transform, false);
            waycards.Add(wayCards);
            wayCards.transform.position = Vector3.left * 1000;
            var monster = wayCards.GetComponent<MonsterCard>();
            monster.SetView(CharacterData.GetCharacter(showview[i].Key), tpoints[i].transform,showview[i].Value);
            wayCards.transform.DOMove(tpoints[i].transform.position, 1).OnComplete(() =>
            {
                monster.DoAnimation();
            }
            );
            wayCards.name = monsters[i].monsterId.ToString();
            // Only the last card schedules the unlock, two seconds after it is dealt.
            if (i == num - 1)
                Utility.Instance.WaitForSecond(2, () =>
                {
                    canExit = true;
                });
            
        }
        ) ;
    }

    void NormalMonsters(MonsterConfig monsterConfig)
    {
        for (int i = 0; i < monsterConfig.MonsterDatas.Count ; i++)
        {
            var monster = monsterConfig.MonsterDatas[i];
            // An entry must pass its percentAppear roll and then its trigger condition, where an
            // empty condition always passes.
            if (Utility.Roll100(monster.percentAppear)) {
                if (string.IsNullOrEmpty(monster.triggerCondition) ||
                    ConditionMgr.CheckCondition(monster.triggerCondition))
                {
                    monsters.Add(monster);
                    if (monsteramonuts.ContainsKey(monster.monsterId))
                        monsteramonuts[monster.monsterId]+=monster.spwanCount;
                    else
                    {
                        monsteramonuts.Add(monster.monsterId, monster.spwanCount);
                    }
                }
            }
                
        }
        FacadeMgr.gameData.ResetFightMonsters(monsters);
    }


    public override void OnUpdate()
    {
        base.OnUpdate();
        // Presses before canExit do nothing. After a successful Next, passed stops any further
        // sends.
        if (InputManager.GetAnyKeyDown())
        {
            if (!passed)
                Next();
        }
    }

    public void Next()
    {
        if (canExit) {
            FacadeMgr.eventMgr.SendEvent("FinishPickCard");
            passed = true;
        }


    }
}
