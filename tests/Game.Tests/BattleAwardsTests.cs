using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// What a won battle of the shipped card events gives a new game: the bonus award offered with the battle, and
// the battle's own drops, each landing as the chest of its quality.
public class BattleAwardsTests
{
    // Test Toll's group offers a bonus award: its screen opens with the battle, counts down from the start, and a
    // win in time adds the award's drops.
    [Fact]
    public void A_battle_with_special_awards_opens_the_award_screen_and_a_win_in_time_drops_its_awards()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            var battle = NewGameJobsTests.Battle(EventGroup("Test Toll"));
            var screen = FacadeMgr.uiMgr.GetUI<AwardAddtive>(SystemType.AwardAddtive);
            Assert.True(screen.gameObject.activeSelf);
            int potions = FacadeMgr.gameData.GetPropAmount("5107");

            BattleTests.StartBattle(battle);
            var left = Utility.FindChild<Text>(screen.transform, "lefttimeText");
            Assert.True(EngineLoop.RunUntil(() => left.text == "58 s", 150));
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(battle.players[0], 0, battle.enemys[0]);
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.gameData.GetPropAmount("5107") == potions + 1, 50));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // Test Ambush's group drops the Old Blade (legendary) on a win: it lands as the legendary chest.
    [Fact]
    public void Winning_the_ambush_drops_its_legendary_blade_as_the_legendary_chest()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            var battle = NewGameJobsTests.Battle(EventGroup("Test Ambush"));
            BattleTests.StartBattle(battle);
            foreach (var enemy in battle.enemys.ToList())
            {
                enemy.Hp.Value = 1;
                BattleTests.CastAndHit(battle.players[0], 0, enemy);
            }
            Assert.True(EngineLoop.RunUntil(() => GameObject.Find("4(Clone)") != null, 50));
            Assert.Equal(1, FacadeMgr.gameData.GetPropAmount("5304"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The group the shipped event's template sets.
    static int EventGroup(string eventName)
    {
        return Resources.Load<FsmTemplate>("FSMTemplate/Events/" + eventName).fsm.States
            .SelectMany(s => s.Actions).OfType<SetMonsterGroup>().Single().GroupId;
    }
}
