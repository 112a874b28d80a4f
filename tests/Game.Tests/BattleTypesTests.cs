using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Battle types and battle-time actions, on the battle set up as BattleTests does.
public class BattleTypesTests
{
    static void Confirm(string button)
    {
        GameObject.Find(button + "(Clone)").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        UnityEngine.Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
    }

    [Fact]
    public void Losing_refunds_the_money_won_in_the_battle_and_restart_reloads_it()
    {
        try
        {
            var battle = BattleTests.EnterBattle(103);
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var money = FacadeMgr.gameData.money.Value;
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, battle.enemys[0]);
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.gameData.money.Value == money + 10, 200));
            Assert.False(battle.gameIsFinish);

            hero.ChangeHp(hero.MAXHP + 1, battle.enemys[1], hero);
            Assert.True(battle.gameIsFinish);
            Assert.Equal(money, FacadeMgr.gameData.money.Value);

            Confirm("RestartEvent");
            Assert.True(EngineLoop.RunUntil(() => battle == null && SceneManager.GetActiveScene().name == "Battle1", 1000));
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_round_battle_brings_the_next_group_at_a_round_position_and_wins_after_the_last()
    {
        try
        {
            var battle = BattleTests.EnterBattle(104, BattleSceneType.RoundBattle);
            var roundPos = new GameObject("RoundPos") { tag = "RoundPos" };
            roundPos.transform.position = new Vector3(3, 0, 8);
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var first = Assert.Single(battle.enemys);
            first.Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, first);
            Assert.Equal(1, battle.currentGroup.Value);
            Assert.Equal("1/1", GameObject.Find("RoundView(Clone)/Round").GetComponent<UnityEngine.UI.Text>().text);
            Assert.False(battle.gameIsFinish);
            Assert.Empty(battle.enemys);

            Assert.True(EngineLoop.RunUntil(() => battle.enemys.Count == 1 && hero.skills[0].canActive, 1000));
            var second = battle.enemys[0];
            Assert.Equal(roundPos.transform.position, second.transform.position);
            EngineLoop.Run(100);
            second.Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, second);
            Assert.True(battle.gameIsFinish);
            Assert.NotNull(GameObject.Find("LeftEvent(Clone)"));
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_defend_battle_spawns_its_waves_in_time_and_is_survived_after_the_last()
    {
        try
        {
            var battle = BattleTests.EnterBattle(104, BattleSceneType.Defend);
            new GameObject("RoundPos") { tag = "RoundPos" }.transform.position = new Vector3(3, 0, 8);
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            Assert.Equal(1, battle.maxNum);
            Assert.True(EngineLoop.RunUntil(() => battle.enemys != null && battle.enemys.Count == 1, 200));
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, battle.enemys[0]);
            Assert.Equal(1, battle.currentGroup.Value);
            Assert.Equal(0, battle.killnum);
            Assert.False(battle.gameIsFinish);

            Assert.True(EngineLoop.RunUntil(() => battle.enemys.Count == 1 && hero.skills[0].canActive, 1000));
            EngineLoop.Run(100);
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, battle.enemys[0]);
            Assert.True(battle.gameIsFinish);
            Assert.NotNull(GameObject.Find("LeftEvent(Clone)"));
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_pause_wheel_stops_time_lists_the_battle_potion_and_using_it_heals_and_records_it_for_refund()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var potion = FacadeMgr.gameData.AddEquipByConfig("5751", 1, true, false)[0];
            hero.Hp.Value = 100;

            FacadeMgr.uiMgr.OpenUI(SystemType.PropUseMenu); // KeyOpenSystem.Active, on the wheel key
            EngineLoop.Run(5);
            Assert.Equal(0, Time.timeScale);
            var item = Assert.Single(UnityEngine.Object.FindObjectsOfType<PropUseItem>());
            item.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(hero.MAXHP, hero.Hp.Value);
            Assert.False(FacadeMgr.gameData.props.ContainsKey(potion.id));
            Assert.True(battle.Mgr.GetController<ResetController>().leaveRemoveProps.ContainsKey(potion.id));

            var menu = UnityEngine.Object.FindObjectOfType<PropUseMenu>();
            GameObject.Find("PropUseMenu(Clone)/Close").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => !menu.gameObject.activeSelf, 200));
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }
}
