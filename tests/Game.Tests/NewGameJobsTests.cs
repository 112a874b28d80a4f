using System.Linq;
using UnityEngine;
using Xunit;
using static GameTypes;

// What a game made through the menus does next: its hero in battle.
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
            var errors = NewGameTests.StartNewGame(job, "Tester");
            var battle = Battle(2602);
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var brute = battle.enemys[0];
            Assert.Equal(new[] { "Slash", "Power Strike" }, hero.skills.Select(s => s.config.Name));
            hero.transform.position = brute.transform.position + Vector3.forward * -2;
            BattleTests.CastAndHit(hero, 1, brute);
            Assert.True(brute.Hp.Value < brute.MAXHP);
            Assert.True(brute.mybuffs.ContainsKey("Weakened"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // With the prologue's 200 exp, the Brute's 20 reach the next level; its death wins the battle.
    [Fact]
    public void Killing_the_Brute_wins_and_its_exp_levels_the_hero_up()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            var battle = Battle(2602);
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            Assert.Equal(2, hero.info.level);
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, battle.enemys[0]);
            Assert.True(battle.enemys[0].isDead);
            Assert.True(hero.isGod > 0);
            Assert.Equal(3, hero.info.level);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The group the shipped Test Toll event sets, entered by the new hero.
    [Fact]
    public void Test_Tolls_battle_spawns_its_enemy()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            var toll = Resources.Load<FsmTemplate>("FSMTemplate/Events/Test Toll").fsm.States
                .SelectMany(s => s.Actions).OfType<SetMonsterGroup>().Single();
            var battle = Battle(toll.GroupId);
            Assert.Equal(1001, Assert.Single(battle.enemys).charData.tempId);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // Each learned skill's key is a skill group: the soul ring describes each, its buffs by name (and their effects with one sign), and the hero carrying them spawns with
    // them (the worn book and the heavy cut are the starting skill's Power Strike, which each takes the place of).
    [Fact]
    public void The_learned_skills_are_described_by_the_soul_ring_and_carried_into_battle()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            var gd = FacadeMgr.gameData;
            var books = new[] { "5311", "5312", "5313" }.Select(id => gd.AddEquipByConfig(id, 1, true, false).Single()).ToList();
            var ring = (MagicalRingSystem)FacadeMgr.uiMgr.OpenUI(SystemType.MagicalRingSystem);
            ring.upgrateBtn.isOn = true;
            var described = "";
            foreach (var book in books)
            {
                ring.Interators.First(x => x.data.Value == book).extract.onClick.Invoke();
                Assert.Same(book, MagicalRingSystem.currentSelectUngradeSkill.Value);
                Assert.NotEmpty(ring.skillLevelUpDes.text.Trim());
                described += ring.skillLevelUpDes.text;
            }
            Assert.Contains("Stunned: lasts 1 s", described);
            Assert.Contains("Weakened: lasts 1 s", described);
            Assert.Contains("<color=#FF0005>Attack -50%</color> to the target", described);
            ring.Close();
            gd.GetSingleFight().ChangeSkillState(1, books[0]);
            gd.GetSingleFight().ChangeSkillState(2, books[2]);
            var battle = Battle(101);
            Assert.Equal(new[] { "Slash", "Stunning Blow", "Power Strike" }, battle.players[0].skills.Select(s => s.config.Name));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The new hero out on an adventure map, entering a group's battle there.
    internal static SimBattle Battle(int group)
    {
        FacadeMgr.gameData.currentMapRootName.Value = "Test Plains";
        return BattleTests.OpenBattle(group);
    }

    // The new hero levelled to 5 buys the skill tree's level-5 row after the row before it.
    [Fact]
    public void At_level_5_the_skill_trees_level_5_row_is_bought()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            var gd = FacadeMgr.gameData;
            gd.GetSingleFight().battleInfo.ChangeExp(360);
            Assert.Equal(5, gd.MaxLevel());
            gd.ChangeCoin(JobType.战士, 10);
            ShopTests.RunAction(new OpenSkillStore());
            var tree = FacadeMgr.uiMgr.GetUI<SkillStore>(SystemType.SkillStore);
            foreach (var row in tree.database[0].SkillItemLists)
            {
                var item = row.SkillItems[0];
                for (int i = 0; i < 2; i++)
                {
                    ShopTests.Click(item);
                    Utility.FindChild<UnityEngine.UI.Button>(FacadeMgr.uiMgr.alert.transform, "one").onClick.Invoke();
                }
            }
            Assert.Equal(5, tree.database[0].SkillItemLists[1].SkillItems[0].levelRequire);
            Assert.Equal(1, gd.GetPropAmount("5312"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }
}
