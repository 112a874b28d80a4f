using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The battle runs on the engine: where Unity would call an Animator state behaviour or a physics
// contact (the stand-ins answer those with defaults), the tests call that same callback, in the
// order the engine would.
public class BattleTests
{
    // What the engine logged as exceptions since the battle's game was made (callbacks log, not throw).
    internal static List<string> Exceptions;

    // A game in progress as the program makes one (FacadeMgr.LoadGameData and what
    // CharacterCreatorSystem.CreateCharacterData does with the created hero), then the card event's
    // SetMonsterGroup and MoveToScene, and the battle scene's start objects created as the scene would.
    // prepare: what the player set up on the map before the event (runes, hallows, behaviours ...).
    internal static SimBattle EnterBattle(int group = 101, BattleSceneType type = BattleSceneType.Battle, Action<CharacterData> prepare = null)
    {
        GameHost.BootToLogin();
        Exceptions = new List<string>();
        Application.logMessageReceivedThreaded += (message, trace, kind) =>
        {
            if (kind == LogType.Exception) Exceptions.Add(message);
        };
        FacadeMgr.Instance.LoadGameData();
        var hero = new CharacterCreateModuleMgr(0, GameTypes.JobType.战士).Characters.characterData;
        hero.cnName = "Hero";
        // a face the creator may pick (it picks one by the random name's hash)
        int face = new System.Random().Next(28);
        hero.characterModelPath = face < 19 ? "Players/Female/F" + (face + 1) : "Players/Male/M" + (face - 18);
        hero.useBehaivourTree = true;
        hero.CurrentAp = new ReactiveProperty<double>();
        hero.CurrentHp = new ReactiveProperty<double>();
        hero.luaAIPath = "AI/DefendAI";
        hero.btpath = "BehaviourTemplate/DefendAI";
        FacadeMgr.gameData.SimulatorData(new List<CharacterData> { hero });
        FacadeMgr.gameData.SetFightSlot();
        // a skill card equipped to the hero (the team screen's EquipProp)
        FacadeMgr.gameData.EquipProp(FacadeMgr.gameData.AddEquipByConfig("9101", 1, true, false)[0], 0, hero.Cid);
        // the god weapon the prologue equips (SkipPrologue); the battle HUD's god button reads it
        FacadeMgr.gameData.godBattleData.equipGodWeapon = FacadeMgr.gameData.AddEquipByConfig("1437", 1, true, false)[0];
        FacadeMgr.gameData.currentMapRootName.Value = "Test Plains";
        prepare?.Invoke(hero);
        return OpenBattle(group, type);
    }

    // The card event's SetMonsterGroup and MoveToScene, then the battle scene.
    internal static SimBattle OpenBattle(int group, BattleSceneType type = BattleSceneType.Battle)
    {
        new SetMonsterGroup { GroupId = group }.OnEnter();
        new MoveToScene().OnEnter();
        return LoadedBattle(type);
    }

    // The battle scene being loaded, with its start objects, once its team has come.
    internal static SimBattle LoadedBattle(BattleSceneType type = BattleSceneType.Battle)
    {
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Battle1", 2000));
        var battle = BattleScene(type);
        // the players come one every 0.2 s
        Assert.True(EngineLoop.RunUntil(() => battle.players != null && battle.players.Count == 1, 200));
        return battle;
    }

    // The battle scene's start objects, created as the scene would.
    internal static SimBattle BattleScene(BattleSceneType type = BattleSceneType.Battle)
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        Area("createArea", new Vector3(0, 0, -10));
        Area("enemyArea", new Vector3(0, 0, 10));
        var sceneObject = new GameObject("SimBattle");
        sceneObject.SetActive(false);
        var battle = sceneObject.AddComponent<SimBattle>();
        battle.BattleSceneType = type;
        sceneObject.SetActive(true);
        return battle;
    }

    // The placement screen's start button (PickSystem.StartGame), run until its OnStartBattle.
    internal static void StartBattle(SimBattle battle)
    {
        UnityEngine.Object.FindObjectOfType<PickSystem>().startBattle.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => SimBattle.StartBattle, 200));
    }

    // The engine's part of a cast: the skill's Animator state runs its SpwanEffects behaviour (the
    // effect as the animator asset holds it), then the spawned effect's trigger touches the target.
    internal static void CastAndHit(CharacterBattleCtrl from, int skill, CharacterBattleCtrl to)
    {
        from.SetTarget(to.gameObject);
        from.DoTargetAttack(skill);
        SkillStateHits(from, from.skills[skill].config.Name, to);
    }

    // The engine's part alone, for the skill state the caster's animator is playing.
    internal static void SkillStateHits(CharacterBattleCtrl from, string skill, CharacterBattleCtrl to)
    {
        var state = from.ani.GetCurrentAnimatorStateInfo(0);
        Assert.True(state.IsName(skill));
        var behaviour = new SpwanEffects { infos = new List<BattleEffectInfo> { new BattleEffectInfo
            { prefab = Resources.Load<GameObject>("Effects/Skills/Strike"), skillGroupId = skill, duration = 1 } } };
        behaviour.OnStateEnter(from.ani, state, 0);
        behaviour.OnStateUpdate(from.ani, state, 0);
        var hit = UnityEngine.Object.FindObjectsOfType<BattleInfo>().Last(b => b.from == from.gameObject).GetComponent<HitDetect>();
        EngineLoop.Step();
        typeof(HitDetect).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(hit, new object[] { to.cc });
    }

    static void Area(string name, Vector3 center)
    {
        var area = new GameObject(name).AddComponent<BoxCollider>();
        area.transform.position = center;
        area.size = new Vector3(10, 1, 10);
    }

    [Fact]
    public void A_battle_set_up_from_a_group_has_its_enemies_and_the_team_with_their_stats()
    {
        try
        {
            var battle = EnterBattle();
            var enemy = Assert.Single(battle.enemys);
            Assert.Equal(1001, enemy.charData.tempId);
            Assert.Equal(300, enemy.MAXHP);
            Assert.Equal(20, enemy.ATK);
            Assert.Empty(Exceptions);
            var hero = Assert.Single(battle.players);
            Assert.Equal(500, hero.MAXHP);
            Assert.Equal(50, hero.ATK);
            Assert.Equal(new[] { "Slash", "Power Strike" }, hero.skills.Select(s => s.config.Name));
            Assert.Empty(Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_skill_hit_through_its_callback_takes_the_formula_damage_and_applies_its_buff()
    {
        try
        {
            var battle = EnterBattle();
            StartBattle(battle);
            var hero = battle.players[0];
            var enemy = battle.enemys[0];
            CastAndHit(hero, 1, enemy);
            Assert.Equal("Attack", hero.fsm.ActiveStateName); // the controlled hero's template
            // ATKWithAtt: factor 1 x ATK 50 + fieldFactor 0.1 x HIT 100 + fixedCost 10, skill level 0
            Assert.Equal(300 - 70, enemy.Hp.Value);
            Assert.Equal(70, hero.totalDamage);
            Assert.Equal(70, SimBattle.GetHateredValue(hero));
            Assert.True(enemy.mybuffs.ContainsKey("Weakened"));
            EngineLoop.Step();
            Assert.Equal(10, enemy.ATK);
            Assert.True(EngineLoop.RunUntil(() => !enemy.mybuffs.ContainsKey("Weakened"), 100));
            Assert.Equal(20, enemy.ATK);
            Assert.Empty(Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_skill_on_cooldown_or_without_enough_AP_is_refused()
    {
        try
        {
            var battle = EnterBattle();
            StartBattle(battle);
            var hero = battle.players[0];
            hero.SetTarget(battle.enemys[0].gameObject);
            Assert.Equal(100, hero.AP.Value);
            hero.DoTargetAttack(1);
            Assert.Equal(70, hero.AP.Value);
            Assert.False(hero.skills[1].canActive);
            hero.DoTargetAttack(1);
            Assert.Equal(70, hero.AP.Value);

            Assert.True(EngineLoop.RunUntil(() => hero.skills[1].canActive, 1000));
            hero.AP.Value = 20;
            hero.DoTargetAttack(1);
            Assert.Equal(20, hero.AP.Value);
            Assert.True(hero.skills[1].canActive);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_killed_enemy_gives_its_exp_and_money()
    {
        try
        {
            var battle = EnterBattle();
            StartBattle(battle);
            var hero = battle.players[0];
            var enemy = battle.enemys[0];
            var money = FacadeMgr.gameData.money.Value;
            enemy.Hp.Value = 50;
            CastAndHit(hero, 0, enemy);
            Assert.True(enemy.isDead);
            Assert.Equal(20, hero.info.exp);
            Assert.Equal(20, FacadeMgr.gameData.GetCharacterData(hero.charData.Cid).battleInfo.exp);
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.gameData.money.Value == money + 10, 200));
            Assert.Empty(Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void Killing_the_last_enemy_wins_and_leaving_returns_to_the_map_with_result_0()
    {
        try
        {
            var battle = EnterBattle();
            StartBattle(battle);
            FacadeMgr.gameData.BattleResult = 1;
            battle.enemys[0].Hp.Value = 1;
            CastAndHit(battle.players[0], 0, battle.enemys[0]);
            Assert.True(battle.players[0].isGod > 0);

            GameObject.Find("LeftEvent(Clone)").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            UnityEngine.Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
            Assert.Equal(0, FacadeMgr.gameData.BattleResult);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 1000));
            Assert.Empty(Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void Losing_every_hero_fails_and_leaving_returns_to_the_map_with_result_1()
    {
        try
        {
            var battle = EnterBattle();
            StartBattle(battle);
            var hero = battle.players[0];
            hero.ChangeHp(hero.MAXHP + 1, battle.enemys[0], hero);
            Assert.True(hero.isDead);
            Assert.Equal("Dead", hero.fsm.ActiveStateName);

            GameObject.Find("LeftEvent(Clone)").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            UnityEngine.Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
            Assert.Equal(1, FacadeMgr.gameData.BattleResult);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 1000));
            Assert.Empty(Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    // The battle menu's buttons (OtherButtonMgr's LeftGame and ResetGame, as the view wires them), clicked and confirmed.
    static void ClickBattleMenu(string button)
    {
        GameObject.Find("OtherCtrlButtonMgr(Clone)").transform.Find(button).GetComponent<UnityEngine.UI.Button>()
            .OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        UnityEngine.Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
    }

    [Fact]
    public void The_battle_menus_leave_button_gives_up_the_battle_with_result_1()
    {
        try
        {
            StartBattle(EnterBattle());
            ClickBattleMenu("Leave");
            Assert.Equal(1, FacadeMgr.gameData.BattleResult);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 1000));
            Assert.Empty(Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_battle_menus_restart_button_loads_the_battle_again()
    {
        try
        {
            var battle = EnterBattle();
            StartBattle(battle);
            int loads = 0;
            SceneManager.sceneLoaded += (scene, mode) => loads++;
            ClickBattleMenu("Restart");
            Assert.True(EngineLoop.RunUntil(() => loads == 1, 1000));
            Assert.Equal("Battle1", SceneManager.GetActiveScene().name);
            Assert.True(battle == null);
            Assert.Empty(Exceptions);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_timer_given_to_a_hero_with_its_object_stops_when_that_object_is_destroyed()
    {
        try
        {
            var hero = EnterBattle().players[0];
            var timer = new GameObject("timer");
            int calls = 0;
            hero.AddTimerToPlayer(0.1, c => calls++, timer);
            EngineLoop.Run(6);
            Assert.Equal(1, calls);
            UnityEngine.Object.Destroy(timer);
            EngineLoop.Run(20);
            Assert.Equal(1, calls);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_timed_battle_is_lost_when_its_countdown_runs_out()
    {
        try
        {
            var battle = EnterBattle(102);
            StartBattle(battle);
            Assert.True(EngineLoop.RunUntil(() => battle.gameIsFinish, 300));
            Assert.False(battle.players[0].isDead);
            Assert.NotNull(GameObject.Find("LeftEvent(Clone)"));
            Assert.Empty(Exceptions);
        }
        finally { GameHost.Reset(); }
    }
}
