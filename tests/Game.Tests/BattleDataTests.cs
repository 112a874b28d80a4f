using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// What a battle reads from the data for a game made through the menus: the recruit's model, each job's
// attributes row and the difficulty's level row.
public class BattleDataTests
{
    // The knight recruited at a shrine (SoulSystem), put in a fight slot on the team screen, fights beside the hero,
    // and can be steered and handed back to its AI.
    [Fact]
    public void A_recruited_knight_spawns_in_the_team_and_its_AI_casts_at_the_Brute()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            ShopTests.RunAction(new OpenCharacterUIAndId { uiName = SystemType.SoulSystem, DropGroupId = 1, useDropGroup = true });
            Utility.FindChild<Button>(FacadeMgr.uiMgr.GetUI(SystemType.SoulSystem).transform, "next").onClick.Invoke();
            var team = (TeamSystem)FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            team.onfightSlots[1].GetComponent<Button>().onClick.Invoke();
            FacadeMgr.uiMgr.GetUI<CharacterSelector>(SystemType.CharacterSelector).cards[2001].btn.onClick.Invoke();
            EngineLoop.Run(10); // the team screen fills its red dots over the next frames, before the player leaves it

            var battle = NewGameJobsTests.Battle(2602);
            Assert.True(EngineLoop.RunUntil(() => battle.players.Count == 2, 100));
            var knight = battle.players.Single(p => p.charData.tempId == 2001);
            var brute = battle.enemys[0];
            BattleTests.StartBattle(battle);
            Assert.True(EngineLoop.RunUntil(() => knight.PlayerSkilling, 2000));
            Assert.Equal(brute.gameObject, knight.target);
            BattleTests.SkillStateHits(knight, "Slash", brute);
            Assert.True(brute.Hp.Value < brute.MAXHP);
            // steered by its key, then handed back to its AI by the battle menu's Auto toggle
            Input.QueueKeyDown(KeyCode.Alpha2);
            EngineLoop.Step();
            Assert.True(knight.isCtrl.Value);
            HeroControlTests.Auto();
            EngineLoop.Step();
            Assert.Equal("Seek", knight.fsm.ActiveStateName);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // A new hero of each other job, named as the creator offers, has the AP for the prologue's starting skill
    // (Power Strike, 30 AP), and a heal on it heals.
    [Theory]
    [InlineData(JobType.骑士)]
    [InlineData(JobType.法师)]
    [InlineData(JobType.游侠)]
    [InlineData(JobType.牧师)]
    public void A_new_hero_affords_its_starting_skill_and_is_healed(JobType job)
    {
        try
        {
            var errors = NewGameTests.StartNewGame(job, "");
            var battle = HeroControlTests.Battle();
            var hero = battle.players[0];
            var brute = battle.enemys[0];
            hero.transform.position = brute.transform.position + Vector3.forward * -2;
            var ap = hero.AP.Value;
            hero.SetTarget(brute.gameObject);
            hero.DoTargetAttack(1);
            Assert.Equal(ap - 30, hero.AP.Value);

            hero.ChangeHp(100, brute, hero);
            var hurt = hero.Hp.Value;
            hero.ChangeHp(-50, HitTipType.Heal);
            Assert.True(hero.Hp.Value > hurt);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The third difficulty button's level row scales each enemy's attributes (GameLevelSave row 2).
    [Fact]
    public void On_the_third_difficulty_the_Brute_spawns_with_that_levels_factors()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester", difficulty: 2);
            Assert.Equal(2, FacadeMgr.gameData.levelSelect);
            var brute = Assert.Single(NewGameJobsTests.Battle(2602).enemys);
            Assert.Equal(300 * 3, brute.MAXHP);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }
}
