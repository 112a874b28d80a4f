using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Faults seen giving wrong results, each through the job where it was seen.
public class FaultTests
{
    [Fact]
    public void Auto_place_on_the_placement_screen_moves_the_heroes()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            var hero = battle.players[0].transform;
            var spawned = hero.position;
            UnityEngine.Object.FindObjectOfType<PickSystem>().autoMapping.onClick.Invoke();
            Assert.NotEqual(spawned, hero.position);
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    // A skill book moved from one hero to the same slot of another (the team screen's ChangeSkillSlot).
    [Fact]
    public void A_skill_book_moved_to_another_hero_leaves_the_first_heros_skills()
    {
        try
        {
            TeamTests.NewGame();
            var gd = FacadeMgr.gameData;
            var hero = TeamTests.Hero;
            var knight = gd.AddCharacter(2001);
            var book = gd.AddEquipByConfig("5120", 1, true, false)[0];
            gd.ChangeSkillSlot(book, 2, hero);
            var skills = hero.battleInfo.EquipsSkills.Count;
            gd.ChangeSkillSlot(book, 2, knight);
            Assert.Equal(book.id, knight.skills[2]);
            Assert.Equal(0, hero.skills[2]);
            Assert.Equal(skills - 1, hero.battleInfo.EquipsSkills.Count);
        }
        finally { GameHost.Reset(); }
    }

    // The system wheel's training entry (SYSTEMS row 903, its Lua in Core) asks, then loads the training battle.
    [Fact]
    public void The_wheels_training_entry_loads_the_training_battle_of_group_16()
    {
        try
        {
            QuestTests.StartGame();
            var wheel = (SystemWheelPicker)FacadeMgr.uiMgr.OpenUI(SystemType.SystemWheelPicker);
            EngineLoop.Run(50);
            wheel.create[1].GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            World.ConfirmAlert();
            Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "BattleTraining", 1000));
            Assert.Equal(16, FacadeMgr.gameData.LevelGroupId);
            Assert.Empty(QuestTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_training_battle_spawns_its_groups_enemies()
    {
        try
        {
            var battle = BattleTests.EnterBattle(16, BattleSceneType.Training);
            Assert.Equal(1001, Assert.Single(battle.enemys).charData.tempId);
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    // The battle lists the job's attack, then the books by slot (SimBattle.SetBattleSkills); with slot 1 empty,
    // slot 2's AI lock guards slot 2's book.
    [Fact]
    public void An_AI_lock_guards_its_own_slots_skill_past_an_empty_slot()
    {
        try
        {
            string skill = null;
            var battle = BattleTests.EnterBattle(prepare: hero =>
            {
                var book = FacadeMgr.gameData.AddEquipByConfig("5120", 1, true, false)[0];
                FacadeMgr.gameData.ChangeSkillSlot(book, 2, hero);
                hero.SetLockTrigger(2, true);
                skill = book.GetProp().skillname;
            });
            Assert.Equal(new[] { true, true, false }, battle.players[0].skills.Select(t => t.CanDo));
            Assert.Equal(skill, battle.players[0].skills[2].config.Name);
        }
        finally { GameHost.Reset(); }
    }

    // The HUD's god skill item starts before the first hero comes (one every 0.2 s).
    [Fact]
    public void The_god_skill_item_shows_its_key_and_cost_and_follows_an_options_save()
    {
        try
        {
            BattleTests.EnterBattle(prepare: hero => FacadeMgr.gameData.godBattleData.equipGodWeapon = FacadeMgr.gameData.AddEquipByConfig("5140", 1, true, false)[0]);
            var item = UnityEngine.Object.FindObjectOfType<GodSkillItem>();
            Assert.Equal(FacadeMgr.inputMgr.godSkill.ToString(), item.transform.Find("ButtonTrigger(Clone)").GetComponentInChildren<UnityEngine.UI.Text>().text);
            Assert.NotEqual("", item.manaCost.GetComponentInChildren<UnityEngine.UI.Text>().text);
            FacadeMgr.BoardMessage(Commands.OnSettingChange, this);
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    // An effect that moves along its curve (MMove, as an effect prefab's inspector sets it): linear from 0 to 1.
    [Fact]
    public void An_effect_moves_along_its_curve()
    {
        try
        {
            GameHost.Reset();
            var move = new GameObject("Effect").AddComponent<MMove>();
            move.Distance = 10;
            move.duration = 1;
            move.ac = new AnimationCurve { keys = new[] { new Keyframe { value = 0, outTangent = 1 }, new Keyframe { time = 1, value = 1, inTangent = 1 } } };
            EngineLoop.Run(200);
            Assert.Equal(10, move.transform.position.z, 3);
        }
        finally { GameHost.Reset(); }
    }

    // The pause wheel stops time; its list still fills one entry a tick.
    [Fact]
    public void The_pause_wheel_lists_every_potion_and_using_one_refreshes_it()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            FacadeMgr.gameData.AddEquipByConfig("5751", 2, true, false);
            FacadeMgr.uiMgr.OpenUI(SystemType.PropUseMenu);
            EngineLoop.Run(5);
            var items = UnityEngine.Object.FindObjectsOfType<PropUseItem>();
            Assert.Equal(2, items.Length);
            items[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            GameObject.Find("PropUseMenu(Clone)/Close").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.Run(100);
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }
}
