/*
 * Tests the battle types and the actions a player takes during a battle, using the battle that
 * BattleTests.EnterBattle sets up. Each test enters a battle by group id and scene type. It first
 * adds any scene objects the scene would carry, such as RoundPos, EscapePos or trap plates,
 * because these must exist before BattleTests.StartBattle runs. It then drives frames through
 * EngineLoop and asserts on the game state. Every test ends with GameHost.Reset in a finally
 * block, because FacadeMgr.gameData, the loaded scene and Time.timeScale are shared static state
 * that would otherwise carry into the next test. Most tests also require BattleTests.Exceptions to
 * be empty, and its entries become the failure message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Battle types and battle-time actions, on the battle set up as BattleTests does.
public class BattleTypesTests
{
    /// <summary>
    /// Clicks the instantiated prefab button (Unity names a clone "&lt;name&gt;(Clone)"), then
    /// clicks the single button of whatever MUIAlert exists after that click. GameObject.Find and
    /// FindObjectOfType return null when nothing matches, so a missing button or alert surfaces as
    /// a NullReferenceException rather than a failed assertion.
    /// </summary>
    static void Confirm(string button)
    {
        GameObject.Find(button + "(Clone)").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        UnityEngine.Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
    }

    // The end screen's leave button, confirmed: back on the map, nothing thrown on the way.
    static void LeaveToMap()
    {
        Confirm("LeftEvent");
        // RunUntil returns whether the condition held within the given budget, so wrapping it in
        // Assert.True turns a timeout into a test failure.
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 1000));
        Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
    }

    [Fact]
    public void Losing_refunds_the_money_won_in_the_battle_and_restart_reloads_it()
    {
        try
        {
            // Group 103 has two enemies, so killing the first does not end the battle.
            var battle = BattleTests.EnterBattle(103);
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            // The money is read before the kill, so the refund can be checked against this exact
            // value.
            var money = FacadeMgr.gameData.money.Value;
            // Setting HP to 1 makes the single CastAndHit a certain kill, whatever the skill
            // deals.
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, battle.enemys[0]);
            // Killing the enemy is expected to pay 10, arriving within 200 frames. For example,
            // 500 before the kill becomes 510.
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.gameData.money.Value == money + 10, 200));
            Assert.False(battle.gameIsFinish);

            // An amount of MAXHP + 1 is more than any current HP, so this kills the hero whatever
            // damage it already took, and the battle is lost.
            hero.ChangeHp(hero.MAXHP + 1, battle.enemys[1], hero);
            Assert.True(battle.gameIsFinish);
            // After the loss, money is back at the pre-kill value, so the 10 won during the battle
            // has been taken back.
            Assert.Equal(money, FacadeMgr.gameData.money.Value);

            Confirm("RestartEvent");
            // The local battle is never reassigned, so this becomes true only once the old battle
            // object counts as destroyed and the restart has loaded Battle1.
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
            // The tagged RoundPos must exist before StartBattle. The later groups are expected to
            // appear at its position, (3, 0, 8).
            var roundPos = new GameObject("RoundPos") { tag = "RoundPos" };
            roundPos.transform.position = new Vector3(3, 0, 8);
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            // The first group holds exactly one enemy, and Assert.Single also returns it.
            var first = Assert.Single(battle.enemys);
            first.Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, first);
            // Clearing group one moves the counter to 1 and the HUD reads "1/1". The battle stays
            // running with an empty enemy list until the next group arrives.
            Assert.Equal(1, battle.currentGroup.Value);
            Assert.Equal("1/1", GameObject.Find("RoundView(Clone)/Round").GetComponent<UnityEngine.UI.Text>().text);
            Assert.False(battle.gameIsFinish);
            Assert.Empty(battle.enemys);

            // This waits for both the next group and the end of the hero's skill cooldown, because
            // CastAndHit needs skill 0 to be castable.
            Assert.True(EngineLoop.RunUntil(() => battle.enemys.Count == 1 && hero.skills[0].canActive, 1000));
            var second = battle.enemys[0];
            // The new group was placed at the RoundPos set up above.
            Assert.Equal(roundPos.transform.position, second.transform.position);
            EngineLoop.Run(100);
            second.Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, second);
            // Killing the last group's enemy wins the battle, and the end screen's leave button
            // appears.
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
            // The defend battle over group 104 reports a maxNum of 1.
            Assert.Equal(1, battle.maxNum);
            // enemys may still be null before the first wave spawns, hence the null check in the
            // wait.
            Assert.True(EngineLoop.RunUntil(() => battle.enemys != null && battle.enemys.Count == 1, 200));
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, battle.enemys[0]);
            Assert.Equal(1, battle.currentGroup.Value);
            // The kill of the first wave's enemy is expected to leave killnum at 0.
            Assert.Equal(0, battle.killnum);
            Assert.False(battle.gameIsFinish);

            // This waits for the second wave and the skill cooldown, as in the round battle.
            Assert.True(EngineLoop.RunUntil(() => battle.enemys.Count == 1 && hero.skills[0].canActive, 1000));
            EngineLoop.Run(100);
            // The second wave comes at its start; nothing is left to come.
            Assert.All(battle.leftTimes.Values, left => Assert.Equal(0, left.Value));
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, battle.enemys[0]);
            Assert.True(battle.gameIsFinish);
            Assert.NotNull(GameObject.Find("LeftEvent(Clone)"));
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_pause_wheel_stops_time_until_closed_lists_the_battle_potion_and_using_it_heals_and_records_it_for_refund()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            // Adds one item of config 5751 and keeps the first created entry, whose id is checked
            // below.
            var potion = FacadeMgr.gameData.AddEquipByConfig("5751", 1, true, false)[0];
            // The HP is lowered to 100 so the heal to MAXHP is visible.
            hero.Hp.Value = 100;

            FacadeMgr.uiMgr.OpenUI(SystemType.PropUseMenu); // KeyOpenSystem.Active, on the wheel key
            EngineLoop.Run(5);
            // While the wheel is open, time is frozen at timeScale 0, and the hero carries a
            // PauseEffect child.
            Assert.Equal(0, Time.timeScale);
            Assert.NotNull(hero.transform.Find("PauseEffect(Clone)"));
            // The battle potion is the only item the wheel lists.
            var item = Assert.Single(UnityEngine.Object.FindObjectsOfType<PropUseItem>());
            item.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // Using the potion heals the hero fully, removes it from the inventory, and records
            // its id in ResetController.leaveRemoveProps.
            Assert.Equal(hero.MAXHP, hero.Hp.Value);
            Assert.False(FacadeMgr.gameData.props.ContainsKey(potion.id));
            Assert.True(battle.Mgr.GetController<ResetController>().leaveRemoveProps.ContainsKey(potion.id));

            var menu = UnityEngine.Object.FindObjectOfType<PropUseMenu>();
            GameObject.Find("PropUseMenu(Clone)/Close").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // Closing hides the menu object rather than destroying it, so the wait polls
            // activeSelf on the reference taken before the click.
            Assert.True(EngineLoop.RunUntil(() => !menu.gameObject.activeSelf, 200));
            // Closing the wheel restores normal speed.
            Assert.Equal(1, Time.timeScale);
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }
    // Both fight their enemies at level 1's strength (CharacterBattleCtrl.ResetAllAttribute).
    [Fact]
    public void Memory_and_guide_battles_fight_level_1_enemies_and_their_wins_leave_for_the_map()
    {
        try
        {
            var battle = BattleTests.EnterBattle(105, BattleSceneType.Memory);
            BattleTests.StartBattle(battle);
            var enemy = battle.enemys[0];
            // 600 is the enemy's maximum HP at level-1 strength.
            Assert.Equal(600, enemy.MAXHP);
            // The count of prop 5107 is read before the win, so the drop of three can be measured.
            var potions = FacadeMgr.gameData.GetPropAmount("5107");
            enemy.Hp.Value = 1;
            BattleTests.CastAndHit(battle.players[0], 0, enemy);
            Assert.True(battle.gameIsFinish);
            EngineLoop.Run(50);
            // The memory win drops three of 5107, and the check after leaving shows they are kept
            // on the way to the map.
            Assert.Equal(potions + 3, FacadeMgr.gameData.GetPropAmount("5107"));
            LeaveToMap();
            Assert.Equal(potions + 3, FacadeMgr.gameData.GetPropAmount("5107"));
            // A BattleResult of 0 is what a win leaves.
            Assert.Equal(0, FacadeMgr.gameData.BattleResult);

            battle = BattleTests.EnterBattle(101, BattleSceneType.Guide);
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            // The guide battle's hero has 3000 maximum HP and starts at full HP.
            Assert.Equal(3000, hero.MAXHP);
            Assert.Equal(3000, hero.Hp.Value);
            enemy = battle.enemys[0];
            Assert.Equal(600, enemy.MAXHP);
            enemy.Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, enemy);
            Assert.True(battle.gameIsFinish);
            // After the guide is won, the killed enemy has isGod set to 1.
            Assert.Equal(1, enemy.isGod);
            LeaveToMap();
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_memory_defend_battle_gives_no_kill_money_and_losing_stops_its_waves_and_leaves_with_result_1()
    {
        try
        {
            var battle = BattleTests.EnterBattle(104, BattleSceneType.MemoryDefend);
            // A RoundPos at the origin is enough here, since the test checks no spawn position.
            new GameObject("RoundPos") { tag = "RoundPos" };
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            var money = FacadeMgr.gameData.money.Value;
            Assert.True(EngineLoop.RunUntil(() => battle.enemys.Count == 1, 200));
            var enemy = battle.enemys[0];
            // The memory defend scales its enemies to level 1 as well (600 maximum HP).
            Assert.Equal(600, enemy.MAXHP);
            enemy.Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, enemy);
            Assert.Equal(1, battle.currentGroup.Value);

            // The hero is killed while the first wave's enemy is dying, so the battle is lost with
            // its waves still pending.
            hero.ChangeHp(hero.MAXHP + 1, enemy, hero);
            Assert.True(battle.gameIsFinish);
            EngineLoop.Run(200);
            // Two hundred frames after the loss the enemy list is still empty, so no further wave
            // spawned.
            Assert.Empty(battle.enemys);
            // Money equals the pre-battle value even though an enemy was killed, because this
            // scene type pays no kill money.
            Assert.Equal(money, FacadeMgr.gameData.money.Value);
            LeaveToMap();
            // A BattleResult of 1 is what the loss leaves.
            Assert.Equal(1, FacadeMgr.gameData.BattleResult);
        }
        finally { GameHost.Reset(); }
    }

    // The dungeon has no enemies: a hero reaching its escape point wins it.
    [Fact]
    public void A_dungeon_is_won_when_a_hero_reaches_the_escape_point_and_gives_its_drops()
    {
        try
        {
            var battle = BattleTests.EnterBattle(105, BattleSceneType.Dungous);
            // The escape point must exist before StartBattle, like the RoundPos in the wave
            // battles.
            var escape = new GameObject("EscapePos").AddComponent<EscapePos>();
            BattleTests.StartBattle(battle);
            Assert.Empty(battle.enemys);
            var potions = FacadeMgr.gameData.GetPropAmount("5107");
            // The contact comes from the hero's collider cc, as a trigger entry would.
            Touch(escape, battle.players[0].cc);
            Assert.True(battle.gameIsFinish);
            EngineLoop.Run(50);
            // Unity's equality treats a destroyed component as null, so this checks that the
            // escape point was removed after the win.
            Assert.True(escape == null);
            Assert.Equal(potions + 3, FacadeMgr.gameData.GetPropAmount("5107"));

            LeaveToMap();
            Assert.Equal(0, FacadeMgr.gameData.BattleResult);
        }
        finally { GameHost.Reset(); }
    }

    // Two pressure plates, each waiting for its own block; the exit opens only when both hold theirs.
    [Fact]
    public void A_trap_room_ends_when_its_trigger_graph_reaches_the_end_point()
    {
        try
        {
            var battle = BattleTests.EnterBattle(101, BattleSceneType.Trap);
            // Each plate accepts only its own block: plate 0 waits for A, plate 1 waits for B.
            var blocks = new[] { Block("A"), Block("B") };
            var plates = new[] { Plate(blocks[0]), Plate(blocks[1]) };
            var condition = new GameObject("Exit").AddComponent<TrapConditionTrigger>();
            condition.trapConditions = new List<TrapConditionTrigger.TrapConditionConfig>
            {
                new TrapConditionTrigger.TrapConditionConfig { Trigger = plates[0] },
                new TrapConditionTrigger.TrapConditionConfig { Trigger = plates[1] },
            };
            // TrapEndPoint is the condition's only controller, so the trap's end is reached only
            // when the condition fires.
            condition.TrapCtrlBases = new List<TrapCtrlBase> { condition.gameObject.AddComponent<TrapEndPoint>() };
            // Both plates report to the same condition, so the condition sees each plate's state.
            foreach (var plate in plates) plate.ctrls = new List<TrapCtrlBase> { condition };
            BattleTests.StartBattle(battle);
            // the team starts at the room's entry with the trap skill instead of its skill cards
            Assert.Equal(new Vector3(0, 0, -10), battle.players[0].transform.position);
            // The skill names are compared exactly as the skill configs spell them.
            Assert.Equal(new[] { "Slash", "光子反射" }, battle.players[0].skills.Select(x => x.config.Name));

            // Block B on plate 0 is the wrong block, so only the next touch, with block A, sets
            // plate 0.
            Touch(plates[0], blocks[1].GetComponent<Collider>());
            Touch(plates[0], blocks[0].GetComponent<Collider>());
            Assert.True(plates[0].isTrigger);
            // One plate held is not enough, so the exit stays closed.
            Assert.False(battle.gameIsFinish);
            Touch(plates[1], blocks[1].GetComponent<Collider>());
            Assert.True(battle.gameIsFinish);
            // The room is won without killing anything, and the enemy is still alive.
            Assert.False(battle.enemys[0].isDead);

            LeaveToMap();
            Assert.Equal(0, FacadeMgr.gameData.BattleResult);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_trap_defend_battle_starts_the_team_at_the_create_area_and_is_survived_after_its_last_wave()
    {
        try
        {
            var battle = BattleTests.EnterBattle(104, BattleSceneType.TrapDefend);
            new GameObject("RoundPos") { tag = "RoundPos" };
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            // The team starts at (0, 0, -10), the same entry position asserted in the trap room.
            Assert.Equal(new Vector3(0, 0, -10), hero.transform.position);
            // Group 104 here comes in two waves. Each wave waits for its enemy and for the skill
            // cooldown, then kills it with one hit at HP 1.
            for (var wave = 0; wave < 2; wave++)
            {
                Assert.True(EngineLoop.RunUntil(() => battle.enemys.Count == 1 && hero.skills[0].canActive, 1000));
                EngineLoop.Run(100);
                battle.enemys[0].Hp.Value = 1;
                BattleTests.CastAndHit(hero, 0, battle.enemys[0]);
            }
            // Clearing the second wave ends the battle, with no wave left to survive.
            Assert.True(battle.gameIsFinish);

            LeaveToMap();
            Assert.Equal(0, FacadeMgr.gameData.BattleResult);
        }
        finally { GameHost.Reset(); }
    }

    // The battle HUD's buttons: the controlled hero's skill slots and the god weapon's button
    // (GodSkillItem, for the prologue's god weapon 1437; the god key sends the same ActiveGodSkill).
    [Fact]
    public void The_HUD_skill_buttons_cast_once_started_and_the_god_button_casts_through_its_Lua_command_unless_AP_is_short()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            var hero = battle.players[0];
            var enemy = battle.enemys[0];
            // A target is set before the skill button is clicked, so the cast has an enemy.
            hero.SetTarget(enemy.gameObject);
            var skill1 = GameObject.Find("BattleCtrlHUD(Clone)/Skills/S1").transform.GetChild(0).GetComponent<UnityEngine.UI.Button>();
            // This click comes before StartBattle, and AP stays at 100, so the button does nothing
            // until the battle is started.
            skill1.onClick.Invoke();
            Assert.Equal(100, hero.AP.Value);
            BattleTests.StartBattle(battle);
            skill1.onClick.Invoke();
            // After the start, the same click spends 30 AP (100 to 70).
            Assert.Equal(70, hero.AP.Value);

            var god = UnityEngine.Object.FindObjectOfType<GodSkillItem>().skill.GetComponent<UnityEngine.UI.Button>();
            god.onClick.Invoke();
            // The god button costs 50 AP (70 to 20). Once it has been pressed, the enemy is
            // asserted at 300 - 70 HP.
            Assert.Equal(20, hero.AP.Value);
            Assert.Equal(300 - 70, enemy.Hp.Value);

            // This waits until the single god-skill timer can fire again, so the next press is
            // refused for AP alone and not for cooldown.
            Assert.True(EngineLoop.RunUntil(() => SimBattle.GetGodSkillTimers().Values.Single().canActive, 1000));
            hero.AP.Value = 40;
            // With 40 AP, below the cost of 50, the press changes neither AP nor the enemy's HP.
            god.onClick.Invoke();
            Assert.Equal(40, hero.AP.Value);
            Assert.Equal(300 - 70, enemy.Hp.Value);
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    // The voice panel's save (VoiceInCanvas.SaveAnClose) sends ReVoice: the battle then listens for the
    // configured phrases (SpeakSave); the speech device hears what the test says. The team commands
    // (SimBattle.FocusAttack, FreeAttack, Stop) are the phrases' Lua functions.
    [Fact]
    public void Heard_voice_commands_lead_the_team_and_cast_the_god_skill()
    {
        try
        {
            var battle = EnterWithTwoHeroes();
            // Each hero targets a different enemy, so the "focus" command can be seen to move the
            // second hero onto the leader's enemy.
            var (leader, other) = (battle.players[0], battle.players[1]);
            var enemy = battle.enemys[0];
            leader.SetTarget(enemy.gameObject);
            other.SetTarget(battle.enemys[1].gameObject);
            FacadeMgr.BoardMessage(Commands.ReVoice, null);
            // One step lets the battle handle ReVoice and start listening before any phrase is
            // heard.
            EngineLoop.Step();

            UnityEngine.Windows.Speech.PhraseRecognizer.Hear("all attack");
            // "all attack" makes both heroes use skill 0, which then goes on cooldown.
            Assert.False(leader.skills[0].canActive);
            Assert.False(other.skills[0].canActive);
            UnityEngine.Windows.Speech.PhraseRecognizer.Hear("focus");
            Assert.Equal(enemy.gameObject, other.target);
            UnityEngine.Windows.Speech.PhraseRecognizer.Hear("hold");
            // "hold" affects the hero that is not under control and leaves the leader's behaviour
            // as it was.
            Assert.Equal(PlayerBehaviourType.StopDoDefend, other.behaviourType);
            Assert.NotEqual(PlayerBehaviourType.StopDoDefend, leader.behaviourType);
            UnityEngine.Windows.Speech.PhraseRecognizer.Hear("god strike");
            // "god strike" spends the god skill's 50 AP from the leader's 100.
            Assert.Equal(50, leader.AP.Value);
            Assert.Equal(300 - 70, enemy.Hp.Value);
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    // The keyboard in battle (AttackBtnMgr) with the keys the options window binds by default, from the first
    // controlled hero on: the normal attack key attacks with it, a hero key hands control to that hero.
    [Fact]
    public void The_default_keys_attack_with_the_controlled_hero_and_switch_heroes()
    {
        try
        {
            var battle = EnterWithTwoHeroes();
            var (leader, other) = (battle.players[0], battle.players[1]);
            // The first hero starts as the controlled one.
            Assert.Equal(leader, battle.CurCtrlPlayer.Value);
            leader.SetTarget(battle.enemys[0].gameObject);
            Assert.True(leader.skills[0].canActive);
            // F is the default normal-attack key. The queued key is read on the next step, after
            // which skill 0 is on cooldown.
            Input.QueueKeyDown(KeyCode.F);
            EngineLoop.Step();
            Assert.False(leader.skills[0].canActive);

            // Alpha2 moves control to the second hero, and isCtrl flips on both heroes.
            Input.QueueKeyDown(KeyCode.Alpha2);
            EngineLoop.Step();
            Assert.Equal(other, battle.CurCtrlPlayer.Value);
            Assert.True(other.isCtrl.Value);
            Assert.False(leader.isCtrl.Value);
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_food_spawned_between_defend_waves_heals_the_hero_who_picks_it_up()
    {
        try
        {
            var battle = BattleTests.EnterBattle(104, BattleSceneType.Defend);
            new GameObject("RoundPos") { tag = "RoundPos" };
            // the defend scene's food spawner, its point and food prefab as its inspector holds them
            var spawner = new GameObject("FoodSpwanManager").AddComponent<FoodSpwanManager>();
            // One spawn point and the Food prefab from Resources stand in for the scene's
            // inspector values.
            spawner.points = new[] { new GameObject("FoodPoint").transform };
            spawner.foods = new[] { Resources.Load<GameObject>("Prefabs/Food") };
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            Assert.True(EngineLoop.RunUntil(() => battle.enemys.Count == 1, 200));
            battle.enemys[0].Hp.Value = 1;
            BattleTests.CastAndHit(hero, 0, battle.enemys[0]);

            // The food is expected to exist once the first wave is cleared.
            var food = UnityEngine.Object.FindObjectOfType<FoodItem>();
            hero.Hp.Value = 100;
            Touch(food, hero.cc);
            // Picking up the food heals 250, so HP goes from 100 to 350.
            Assert.Equal(100 + 250, hero.Hp.Value);
            EngineLoop.Step();
            // The food is gone one step later.
            Assert.True(food == null);
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    // Goddess time (GodEyeSystem on the battle HUD), once unlocked and fully charged.
    [Fact]
    public void Goddess_time_strengthens_the_controlled_hero_until_it_runs_out()
    {
        try
        {
            var battle = BattleTests.EnterBattle(prepare: hero =>
            {
                // Adding this event unlocks goddess time before the battle is built.
                FacadeMgr.gameData.AddEvent(MessageEnum.女神之刻激活.ToString());
                FacadeMgr.gameData.godBattleData.ATKDamageFactor = 100; // a goddess-wheel skill's level
            });
            var eye = UnityEngine.Object.FindObjectOfType<GodEyeSystem>();
            // the filters the battle scene's camera carries
            eye.godeye = Camera.main.gameObject.AddComponent<CameraFilterPack_AAA_SuperComputer>();
            eye.psy = Camera.main.gameObject.AddComponent<CameraFilterPack_Vision_Psycho>();
            eye.eye = Camera.main.gameObject.AddComponent<CameraFilterPack_EyesVision_2>();
            BattleTests.StartBattle(battle);
            var hero = battle.players[0];
            // One step lets the HUD take up the starting state before the trigger button is
            // pressed.
            EngineLoop.Step();

            eye.triggerButton.onClick.Invoke();
            Assert.True(GodEyeSystem.GodEyeMode);
            // While goddess time is active, ATK reads 150. After it ends, ATK is back at 50, and
            // using it drains the charge to 0.
            Assert.Equal(150, hero.ATK);
            Assert.True(hero.OpenGodEye);
            Assert.Equal(0, FacadeMgr.gameData.godBattleData.currentCharging.Value);

            // Goddess time ends by itself within the budget, and nothing else turns it off.
            Assert.True(EngineLoop.RunUntil(() => !GodEyeSystem.GodEyeMode, 1000));
            Assert.Equal(50, hero.ATK);
            Assert.False(hero.OpenGodEye);
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    // A started battle (group 103, two enemies) with a second hero in the team.
    static SimBattle EnterWithTwoHeroes(Action prepare = null)
    {
        // Runs inside EnterBattle's prepare, before the team is built. The caller's prepare runs
        // first, and then a second hero is added.
        var battle = BattleTests.EnterBattle(103, prepare: hero =>
        {
            prepare?.Invoke();
            // The second hero is a new warrior with Cid 1. It reuses the first hero's model path
            // and gets its own AP and HP properties.
            var second = new CharacterCreateModuleMgr(0, GameTypes.JobType.战士).Characters.characterData;
            second.Cid = 1;
            second.characterModelPath = hero.characterModelPath;
            second.CurrentAp = new ReactiveProperty<double>();
            second.CurrentHp = new ReactiveProperty<double>();
            FacadeMgr.gameData.mapCharacterInfos.Add(second.Cid, second);
            // Registering the hero both as a map character and in fight slot 1 puts it into the
            // battle team.
            FacadeMgr.gameData.AddFightCharacter(1, second);
        });
        // This waits until both heroes are in the battle before starting it.
        Assert.True(EngineLoop.RunUntil(() => battle.players.Count == 2, 100));
        BattleTests.StartBattle(battle);
        return battle;
    }

    /// <summary>
    /// A block is an object with a BoxCollider, so it can be handed to Touch as the other collider.
    /// </summary>
    static TargetObjCtrl Block(string name)
    {
        var block = new GameObject(name);
        block.AddComponent<BoxCollider>();
        return block.AddComponent<PhotonTrigger>();
    }

    static TrapTrigger Plate(TargetObjCtrl block)
    {
        // The plate reacts only to the block given here.
        var plate = new GameObject("Plate").AddComponent<TrapTrigger>();
        plate.trigger = block;
        return plate;
    }

    // A physics contact as the engine reports it: the touched object's OnTriggerEnter.
    static void Touch(Component touched, Collider other)
    {
        // OnTriggerEnter is non-public and may be declared on a base class. DeclaredOnly with
        // NonPublic finds it only on the type that declares it, so the loop climbs BaseType until
        // it is found. If no type declares it, type becomes null and the call throws.
        var type = touched.GetType();
        while (type.GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) == null)
            type = type.BaseType;
        type.GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Invoke(touched, new object[] { other });
    }
}
