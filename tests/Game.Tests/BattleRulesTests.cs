/*
 * Drives single units of a started battle through ChangeHp, BeHit and their start-of-battle setup,
 * then reads back HP, shields, buffs, stats and targets to check each rule's arithmetic. Every
 * test enters and starts a fresh battle through BattleTests, which must run before any unit is
 * touched, and resets the shared engine world in its finally block. BattleTests.Exceptions gathers
 * exceptions the engine logs during the battle, so most tests end by asserting it is empty.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The C# rules a hit's HP change goes through (CharacterBattleCtrl.ChangeHp / CostLogical), on units
// of a battle entered and started as BattleTests does.
public class BattleRulesTests
{
    /// <summary>
    /// Each step sets one modifier, hits, checks and puts the modifier back, so later steps see
    /// only their own rule.
    /// </summary>
    [Fact]
    public void Damage_goes_through_invincibility_reduction_and_shield_before_HP_and_heals_scale_with_CURE()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            var enemy = battle.enemys[0];

            enemy.isGod = 1;
            // With isGod set, a 100 hit leaves the enemy at its full 300.
            enemy.ChangeHp(100);
            Assert.Equal(300, enemy.Hp.Value);
            enemy.isGod = 0;

            enemy.DAMD = 0.95;
            // With DAMD at 0.95, a 100 hit takes the enemy from 300 to 280.
            enemy.ChangeHp(100);
            Assert.Equal(280, enemy.Hp.Value);
            enemy.DAMD = 0;

            enemy.AddShield(30);
            // The 30 shield soaks 30 of the 50 and is used up, so only 20 reaches HP: 280 to 260.
            enemy.ChangeHp(50);
            Assert.Equal(0, enemy.ShieldHp.Value);
            Assert.Equal(260, enemy.Hp.Value);

            enemy.CURE = 0.5;
            // A negative change is a heal; with CURE 0.5 a 20 heal restores 10, 260 to 270.
            enemy.ChangeHp(-20, GameTypes.HitTipType.Heal);
            Assert.Equal(270, enemy.Hp.Value);
            enemy.CURE = 1;
            // A 100 heal from 270 stops at MAXHP 300.
            enemy.ChangeHp(-100, GameTypes.HitTipType.Heal);
            Assert.Equal(300, enemy.Hp.Value);

            // Overkill clamps HP at 0 rather than going negative, and marks the unit dead.
            enemy.ChangeHp(1000);
            Assert.True(enemy.isDead);
            Assert.Equal(0, enemy.Hp.Value);
        }
        finally { GameHost.Reset(); }
    }

    // A ray of the caster's skill touching the target (the SpwanRays behaviour's BeHit).
    static void RayHit(CharacterBattleCtrl from, string skill, CharacterBattleCtrl to) => to.BeHit(from.gameObject, skill, 0, null);

    /// <summary>
    /// Reads the unit's non-public stun field by reflection; the test expects 1 while stunned and 0
    /// otherwise.
    /// </summary>
    static int Stun(CharacterBattleCtrl unit) =>
        (int)typeof(CharacterBattleCtrl).GetField("stun", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(unit);

    [Fact]
    public void A_paralysing_hit_stuns_unless_resisted_and_cleansing_removes_every_debuff()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var enemy = battle.enemys[0];

            // PARALYSIS 1 resists the stun part of the skill, yet its Weakened debuff still lands.
            hero.PARALYSIS = 1;
            RayHit(enemy, "Stunning Blow", hero);
            Assert.False(hero.ContainBuff("Stunned"));
            Assert.True(hero.ContainBuff("Weakened"));

            hero.PARALYSIS = 0;
            RayHit(enemy, "Stunning Blow", hero);
            // One frame passes before the stun field is read.
            EngineLoop.Step();
            Assert.Equal(1, Stun(hero));
            // The hero cleanses itself: all debuffs go and the stun field drops back to 0.
            RayHit(hero, "Cleanse", hero);
            Assert.Empty(hero.GetDebuff());
            Assert.Equal(0, Stun(hero));

            RayHit(enemy, "Stunning Blow", hero);
            EngineLoop.Step();
            Assert.Equal(1, Stun(hero));
            // Without a cleanse the stun lasts until its buff expires, within 100 steps.
            Assert.True(EngineLoop.RunUntil(() => !hero.ContainBuff("Stunned"), 100));
            Assert.Equal(0, Stun(hero));
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_hit_that_can_miss_never_misses_a_sure_chance_and_misses_a_low_one()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var enemy = battle.enemys[0];
            // Stun resistance keeps Stunned out of the way so only Weakened marks a landed hit.
            hero.PARALYSIS = 1;
            int Landed(int hits)
            {
                int landed = 0;
                for (int i = 0; i < hits; i++)
                {
                    // Clearing Weakened first lets each hit's landing be counted on its own.
                    hero.RemoveBuff("Weakened");
                    RayHit(enemy, "Stunning Blow", hero);
                    if (hero.ContainBuff("Weakened")) landed++;
                }
                return landed;
            }
            // With the default stats every one of 20 hits lands.
            Assert.Equal(20, Landed(20));
            enemy.HIT = 0;
            hero.ADV = 100;
            // With HIT 0 against ADV 100 the roll is random, so the test accepts anything between
            // one and all-but-one of 60 landing.
            Assert.InRange(Landed(60), 1, 59);
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void Exp_past_the_next_level_levels_the_hero_up_with_a_full_heal_and_its_soul_award()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var enemy = battle.enemys[0];
            // The kill adds the enemy's 20 exp to 90, reaching 110 and crossing the next level.
            hero.info.exp = 90;
            Assert.Equal(1, hero.info.level);
            var souls = FacadeMgr.gameData.skillPoint.Value;
            // Damage and zero AP beforehand make the level-up's refill of HP and AP visible.
            hero.ChangeHp(100, enemy, hero);
            hero.AP.Value = 0;
            enemy.Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, enemy);
            Assert.Equal(2, hero.info.level);
            Assert.Equal(hero.MAXHP, hero.Hp.Value);
            Assert.Equal(hero.MAXAP, hero.AP.Value);
            // Souls arrive later than the level, so they are waited for: the old total plus
            // levelUpSkill.
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.gameData.skillPoint.Value == souls + FacadeMgr.gameData.levelUpSkill, 100));
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_team_and_enemy_hallows_a_rune_line_and_a_behaviour_take_effect_when_the_battle_starts()
    {
        try
        {
            var battle = BattleTests.EnterBattle(prepare: hero =>
            {
                var game = FacadeMgr.gameData;
                var runes = new[] { "5601", "5602", "5603" };
                // Each rune from the config goes into its own slot, 0 to 2.
                for (int i = 0; i < 3; i++) hero.ChangeRune(i, game.AddEquipByConfig(runes[i], 1, true, false)[0]);
                hero.behaviours.Add(101);
                game.InitAllHallows(); // as the character creator and the map screen (MCS) do
                game.TryCreateNewMapHallowSave();
                // The moon hallow sits on node 0 and the sun hallow on node 1 of the current map,
                // Test Plains.
                game.hallowMapSaves["Test Plains"].saves.Add(new HallowDepthNodeInfo { eventType = CardEventType.Moon }, new HallowDepthConfig("9204"));
                game.hallowMapSaves["Test Plains"].saves.Add(new HallowDepthNodeInfo { node = 1, eventType = CardEventType.Sun }, new HallowDepthConfig("9201"));
            });
            var unit = battle.players[0];
            // Stats read before the start, so the assertions measure only what starting the battle
            // adds.
            var (atk, rdm) = (unit.ATK, unit.RDM);
            BattleTests.StartBattle(battle);
            // Starting adds 10 ATK and the 9204 buff to the hero, a full-MAXHP shield and 5 RDM.
            Assert.Equal(atk + 10, unit.ATK);
            Assert.True(unit.ContainBuff("9204"));
            // the sun hallow weakens each enemy
            Assert.Equal(20 - 5, battle.enemys[0].ATK);
            Assert.True(battle.enemys[0].ContainBuff("9201"));
            Assert.Equal(unit.MAXHP, unit.ShieldHp.Value);
            Assert.Equal(rdm + 5, unit.RDM);
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    // The damage and heal formulas of the game's Lua, each through the skill of "Formula Skills" that uses it:
    // 1 x the caster's ATK (or MAG) + 10.
    [Fact]
    public void Each_formula_skill_hits_or_heals_by_its_formula()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var enemy = battle.enemys[0];
            double atk = hero.ATK + 10, mag = hero.MAG + 10;
            // Entries 0 to 5 are the damage skills in order, each scaled by ATK or MAG plus 10.
            var hits = new[] { atk, atk, mag, mag, atk, mag };
            for (int i = 0; i < hits.Length; i++)
            {
                // HP refilled before each hit so the loss equals that one skill's damage.
                enemy.Hp.Value = enemy.MAXHP;
                enemy.BeHit(hero.gameObject, "Formula Skills", i);
                Assert.Equal(enemy.MAXHP - hits[i], enemy.Hp.Value);
            }
            // Starting from 100 HP keeps the heal of entry 6 below the MAXHP cap.
            hero.Hp.Value = 100;
            hero.BeHit(hero.gameObject, "Formula Skills", 6);
            Assert.Equal(100 + mag, hero.Hp.Value);
            hero.BeHit(hero.gameObject, "Formula Skills", 7);
            // Entry 7 grants a shield of the same MAG plus 10 instead of healing.
            Assert.Equal(mag, hero.ShieldHp.Value);
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_groups_allied_NPC_fights_on_the_team_side_with_ally_stats_but_does_not_keep_a_lost_battle_going()
    {
        try
        {
            var battle = BattleTests.EnterBattle(2601);
            // The allied NPC sits on layer 31 with its own 800 HP and 60 ATK, not the hero's.
            var ally = Assert.Single(Object.FindObjectsOfType<CharacterBattleCtrl>(), c => c.charData.tempId == 2002);
            Assert.Equal(31, ally.gameObject.layer);
            Assert.Equal(800, ally.MAXHP);
            Assert.Equal(60, ally.ATK);
            Assert.Equal(new[] { "Slash" }, ally.skills.ConvertAll(s => s.config.Name));
            BattleTests.StartBattle(battle);
            Assert.True(ally.fsm.enabled);
            // its AI (AI/NPCAI) takes the nearest enemy, goes to it and casts: 1 x ATK 60 + 0.1 x HIT 400 + 10
            var enemy = battle.enemys[0];
            Assert.True(EngineLoop.RunUntil(() => ally.PlayerSkilling, 2000));
            Assert.Equal(enemy.gameObject, ally.target);
            BattleTests.SkillStateHits(ally, "Slash", enemy);
            // 60 + 40 + 10 = 110, so the enemy goes from 300 to 190.
            Assert.Equal(300 - 110, enemy.Hp.Value);

            var hero = battle.players[0];
            // Killing the only hero finishes the battle even though the ally is still alive.
            hero.ChangeHp(hero.MAXHP + 1, battle.enemys[0], hero);
            Assert.True(battle.gameIsFinish);
            Assert.False(ally.isDead);
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void An_enemy_AI_targets_the_most_hated_hero_walks_to_it_and_casts_its_skill_at_it()
    {
        try
        {
            var battle = BattleTests.EnterBattle(2602);
            var hero = battle.players[0];
            var enemy = battle.enemys[0];
            // with nobody hated, the nearest foe within its 200-unit search, none beyond it
            enemy.transform.position = hero.transform.position + Vector3.forward * 150;
            BattleTests.StartBattle(battle);
            EngineLoop.Run(20);
            Assert.Equal(hero.gameObject, enemy.target);
            // The target is cleared so the out-of-range search starts empty.
            enemy.SetTarget(null);
            enemy.transform.position = hero.transform.position + Vector3.forward * 250;
            EngineLoop.Step();
            Assert.Null(enemy.target);
            // the hero's hit makes it the most hated, found at any distance
            BattleTests.CastAndHit(hero, 0, enemy);
            EngineLoop.Step();
            Assert.Equal(hero.gameObject, enemy.target);
            // beyond Slash's 3 units it walks to the hero by navigation, then casts
            enemy.transform.position = hero.transform.position + Vector3.forward * 12;
            EngineLoop.Run(20);
            // At 12 units, beyond Slash's reach, it is moving and not yet casting.
            Assert.False(enemy.PlayerSkilling);
            Assert.True(enemy.nav.velocity.magnitude > 0);
            Assert.True(EngineLoop.RunUntil(() => enemy.PlayerSkilling, 2000));
            Assert.InRange(Vector3.Distance(enemy.transform.position, hero.transform.position), 0, 3);
            BattleTests.SkillStateHits(enemy, "Slash", hero);
            // ATKWithAtt: 1 x ATK 20 + 0.1 x HIT 50 + 10
            Assert.Equal(500 - 35, hero.Hp.Value);
            // The cast put Slash on cooldown.
            Assert.False(enemy.skills[0].canActive);
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }
}
