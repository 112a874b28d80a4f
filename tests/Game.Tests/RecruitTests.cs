/*
 * Plays the team screen's fight slots, recruiting a hero through a drop group at a shrine, and
 * carrying a chosen card into New Game+. The first two tests start from TeamTests.NewGame and
 * watch TeamTests.Errors. The third plays from NewGameTests.StartNewGame through the finish save,
 * the title's save list, the character creator and the difficulty screen. Pick is the shared step
 * for choosing a hero: it clicks a slot, clicks the hero's card in the selector that opens, and
 * expects the selector to close.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// Picking the fighting team (FightInterator → CharacterSelector), recruiting a hero (SoulSystem) and New Game+ (GetHePropSystem).
public class RecruitTests
{
    [Fact]
    public void A_picked_hero_stands_in_the_chosen_slot_and_no_longer_in_another()
    {
        try
        {
            TeamTests.NewGame();
            var gd = FacadeMgr.gameData;
            // AddCharacter returns the knight's CharacterData, which serves both as the pick
            // target and as the source of the Cids compared below.
            var knight = gd.AddCharacter(2001);
            var errors = TeamTests.Errors();
            var team = (TeamSystem)FacadeMgr.uiMgr.OpenUI(SystemType.Team);

            // With the knight in slot 2 the hero stays in 0. Moving the hero to slot 3 sets 0 to
            // -1, the empty mark, so the hero does not stand in two slots.
            Pick(team.onfightSlots[2], knight);
            Assert.Equal(knight.Cid, gd.onfightDatas[2].Value);
            Assert.Equal(TeamTests.Hero.Cid, gd.onfightDatas[0].Value);
            Pick(team.onfightSlots[3], TeamTests.Hero);
            Assert.Equal(TeamTests.Hero.Cid, gd.onfightDatas[3].Value);
            Assert.Equal(-1, gd.onfightDatas[0].Value);
            Assert.Equal(knight.Cid, team.onfightSlots[2].GetComponent<FightInterator>().characterData.Cid);

            // The OnFight view has a child for each slot, named "0" to "3", holding a TeamItem for
            // whoever stands there.
            var view = FacadeMgr.uiMgr.OpenUI(SystemType.OnFight);
            Assert.Equal(TeamTests.Hero, Utility.FindChild<Transform>(view.transform, "3").GetComponentInChildren<TeamItem>().data);
            Assert.Null(Utility.FindChild<Transform>(view.transform, "0").GetComponentInChildren<TeamItem>());
            // After one step, slot 3 must hold exactly one TeamItem, the knight's, so the view
            // drops the hero's item instead of stacking both.
            Pick(team.onfightSlots[3], knight);
            EngineLoop.Step();
            Assert.Equal(knight, Assert.Single(Utility.FindChild<Transform>(view.transform, "3").GetComponentsInChildren<TeamItem>()).data);

            // The "single" slot fills sigleFight, a value kept apart from the four fight slots.
            Pick(Utility.FindChild<Transform>(team.transform, "single"), knight);
            Assert.Equal(knight.Cid, gd.sigleFight.Value);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Recruiting_by_drop_adds_one_character_and_closing_gives_its_reward()
    {
        try
        {
            TeamTests.NewGame();
            var gd = FacadeMgr.gameData;
            var errors = TeamTests.Errors();
            // The shrine is built inactive so its PlayMakerFSM has its Fsm before the component
            // wakes. Activating it and stepping runs the Recruit state, which opens SoulSystem for
            // a hero from drop group 1.
            var go = new GameObject("Shrine");
            go.SetActive(false);
            var action = new OpenCharacterUIAndId { uiName = SystemType.SoulSystem, DropGroupId = 1, useDropGroup = true };
            go.AddComponent<PlayMakerFSM>().Fsm = new Fsm { States = new[] { new FsmState("Recruit") { Actions = new FsmStateAction[] { action } } } };
            go.SetActive(true);
            EngineLoop.Step();

            // Two characters: the starting hero plus the one recruit.
            Assert.Equal(2, gd.mapCharacterInfos.Count);
            var soul = FacadeMgr.uiMgr.GetUI<SoulSystem>(SystemType.SoulSystem);
            Assert.Equal("Hired Knight", Utility.FindChild<Text>(soul.transform, "Name").text);
            var souls = gd.skillPoint.Value;
            Utility.FindChild<Button>(soul.transform, "next").onClick.Invoke();
            // Closing with next adds levelUpSkill × the recruit's level to the skill points; for
            // example, levelUpSkill 2 at level 3 adds 6.
            souls += gd.levelUpSkill * gd.GetCharacterData(2001).battleInfo.level;
            Assert.Equal(souls, gd.skillPoint.Value);
            // the knight's own shrine, now that the knight is owned: nothing shown, nothing paid again
            ShopTests.RunAction(new DropSoulCharacter { soulId = 2001 });
            ShopTests.RunAction(new OpenCharacterUIAndId { uiName = SystemType.SoulSystem });
            Assert.False(soul.gameObject.activeSelf);
            Assert.Equal(souls, gd.skillPoint.Value);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void After_New_Game_plus_the_chosen_card_is_the_one_kept()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            // realSavePath is a private static field, so reflection sets it to a saves folder
            // under persistentDataPath before the finish save is written.
            typeof(AppConst).GetField("realSavePath", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, Application.persistentDataPath + "/saves/");
            // Two cards are added for the next game to inherit; only 5631 is kept later.
            FacadeMgr.gameData.AddEquipByConfig("5630", 1, true, false);
            FacadeMgr.gameData.AddEquipByConfig("5631", 1, true, false);
            // MoveToMain opens the finish-save screen; saving and confirming the alert leads to
            // the Login scene.
            new GameObject("GameEND").AddComponent<GameEND>().MoveToMain();
            Utility.FindChild<Button>(FacadeMgr.uiMgr.GetUI(SystemType.CreateFinishSave).transform, "createSave").onClick.Invoke();
            Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 1000));

            var list = FacadeMgr.uiMgr.OpenUI(SystemType.SaveMgrSystem);
            var row = list.GetComponentsInChildren<SaveItem>().Single();
            // Every click handler on the row object itself, not its children, receives the click
            // that selects the row.
            foreach (var h in row.gameObject.GetComponentsInChildren<IPointerClickHandler>().Where(h => ((Component)h).gameObject == row.gameObject)) h.OnPointerClick(new PointerEventData(EventSystem.current));
            Utility.FindChild<Button>(list.transform, "loginSave").onClick.Invoke();
            // A finished save continues into the CharacterCreator scene and not into a map.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CharacterCreator", 1000));
            var creator = OpenCreator();

            var inherit = FacadeMgr.uiMgr.GetUI<GetHePropSystem>(SystemType.GetHePropSystem);
            HeroControlTests.Dismiss();
            Assert.True(inherit.gameObject.activeSelf);
            var cards = inherit.layout.GetComponentsInChildren<InheritItemInterator>();
            // Both carried cards are offered; sorting makes the check independent of layout order.
            Assert.Equal(new[] { "5630", "5631" }, cards.Select(c => c.data.Value.propId).OrderBy(p => p));
            var archer = cards.Single(c => c.data.Value.propId == "5631");
            // Clicking 5631 and then recycle leaves exactly one cache entry, 5631.
            archer.OnPointerClick(new PointerEventData(EventSystem.current));
            inherit.recycleBtn.onClick.Invoke();
            Assert.Equal("5631", FacadeMgr.gameData.caches.Values.Single().propId);

            // The creator's job buttons are named by the job's int value.
            Utility.FindChild<Button>(creator.transform, ((int)JobType.战士).ToString()).onClick.Invoke();
            creator.nameInput.text = "Heir";
            creator.StartGame.onClick.Invoke();
            var difficulties = Object.FindObjectOfType<DifficultySelection>();
            difficulties.diffbtns[0].onClick.Invoke();
            difficulties.StartBttn.onClick.Invoke();
            // The alert is confirmed only if one is present.
            Object.FindObjectOfType<MUIAlert>()?.oneButton.onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Start", 1000));
            // The new game holds the kept card 5631 and none of 5630.
            Assert.Equal(1, FacadeMgr.gameData.GetPropAmount("5631"));
            Assert.Equal(0, FacadeMgr.gameData.GetPropAmount("5630"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // A fight slot's button opens the selector; the hero's card there is clicked.
    static void Pick(Transform slot, CharacterData hero)
    {
        slot.GetComponent<Button>().onClick.Invoke();
        var selector = FacadeMgr.uiMgr.GetUI<CharacterSelector>(SystemType.CharacterSelector);
        // The selector's cards are looked up by the hero's Cid.
        selector.cards[hero.Cid].btn.onClick.Invoke();
        Assert.False(selector.gameObject.activeSelf);
    }

    // The CharacterCreator scene's screen.
    static CharacterCreatorSystem OpenCreator()
    {
        new GameObject("ViewPort");
        var view = Resources.Load<GameObject>("GUIs/CharacterCreatorSystem/CharacterCreatorSystem");
        var creator = Object.Instantiate(view, FacadeMgr.uiMgr.Canvas).GetComponent<CharacterCreatorSystem>();
        // One step lets the new screen run its start-up before it is returned.
        EngineLoop.Step();
        return creator;
    }
}
