using System.Linq;
using UnityEngine;
using Xunit;
using static GameTypes;

// What a game made through the menus does next: its hero in battle, in a trap room.
public class NewGameJobsTests
{
    // Each job's basic attack, then the prologue's starting skill, which hits.
    [Theory]
    [InlineData(JobType.骑士)]
    [InlineData(JobType.法师)]
    [InlineData(JobType.游侠)]
    [InlineData(JobType.牧师)]
    public void A_new_heros_starting_skill_hits_the_Brute(JobType job)
    {
        try
        {
            NewGameTests.StartNewGame(job, "Tester");
            var battle = Battle(2602);
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var brute = battle.enemys[0];
            Assert.Equal(new[] { "Slash", "Power Strike" }, hero.skills.Select(s => s.config.Name));
            hero.transform.position = brute.transform.position + Vector3.forward * -2;
            BattleTests.CastAndHit(hero, 1, brute);
            Assert.True(brute.Hp.Value < brute.MAXHP);
            Assert.True(brute.mybuffs.ContainsKey("Weakened"));
        }
        finally { GameHost.Reset(); }
    }

    // With the prologue's 200 exp, the Brute's 20 reach the next level; its death wins the battle.
    [Fact]
    public void Killing_the_Brute_wins_and_its_exp_levels_the_hero_up()
    {
        try
        {
            var battle = BattleTests.EnterBattle(2602, prepare: h => h.battleInfo.ChangeExp(200));
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            Assert.Equal(2, hero.info.level);
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, battle.enemys[0]);
            Assert.True(battle.enemys[0].isDead);
            Assert.True(hero.isGod > 0);
            Assert.Equal(3, hero.info.level);
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    // The prologue's dodge guide gives the trap skill.
    [Fact]
    public void A_trap_room_spawns_the_new_hero_with_the_trap_skills()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            var battle = Battle(101, BattleSceneType.Trap);
            Assert.Equal(new[] { "Slash", "光子反射", "陷阱躲避" }, battle.players[0].skills.Select(s => s.config.Name));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The new hero out on an adventure map, entering a group's battle there.
    static SimBattle Battle(int group, BattleSceneType type = BattleSceneType.Battle)
    {
        FacadeMgr.gameData.currentMapRootName.Value = "Test Plains";
        return BattleTests.OpenBattle(group, type);
    }
}
