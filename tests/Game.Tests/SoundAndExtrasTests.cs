using System.Collections.Generic;
using System.IO;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PonyTriad.Model;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameTypes;
using Object = UnityEngine.Object;

// Sound, text-to-speech, the triad card duel and the trial wishlist. Engine callbacks (a timeline clip's
// OnBehaviourPlay) are called as the engine would; the AI's behaviour tree, an editor asset, is built here.
public class SoundAndExtrasTests
{
    static readonly string[] Cards = { "5701", "5702", "5703", "5704", "5705", "5706" };

    // A game in progress owning the six test cards, then the card-duel entry's alert OK into the CardScene,
    // whose objects (the duel's controller and the pick screen) are created as the scene would.
    static List<string> EnterCardScene()
    {
        var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
        foreach (var id in Cards) FacadeMgr.gameData.AddEquipByConfig(id, 1, true, false);
        FacadeMgr.gameData.PlayCardUseGroup("Group");
        Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CardScene", 1000));
        new GameObject("GameController").AddComponent<GameController>();
        PlayBgm();
        return errors;
    }

    // A scene's FSM state with the PlayBGM action starts the music on the first scene's GameOptions child
    // "BGM" (OnEnter, as the FSM runs it).
    static AudioSource PlayBgm()
    {
        new PlayBGM { name = "Audios/BGM/Card", duration = 1 }.OnEnter();
        return Utility.FindChild<AudioSource>(GameOptions.Instance.transform, "BGM");
    }

    [Fact]
    public void The_PlayBGM_action_plays_its_music_on_the_options_BGM_source_fading_in_over_its_duration()
    {
        try
        {
            GameHost.BootToLogin();
            var bgm = PlayBgm();
            Assert.Equal("Card", bgm.clip.name);
            Assert.Same(bgm, SoundManager.BgmSource);
            EngineLoop.Run(10);
            Assert.InRange(bgm.volume, 0.01f, 0.99f);
            EngineLoop.Run(60);
            Assert.Equal(1f, bgm.volume);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_deck_picked_in_CardPickSystem_starts_the_duel_with_the_owned_cards_chosen_and_leaving_returns_to_InGame()
    {
        try
        {
            var errors = EnterCardScene();
            var pick = (CardPickSystem)FacadeMgr.uiMgr.OpenUI(SystemType.PickedCardSystem);
            Assert.True(EngineLoop.RunUntil(() => pick.cards.Count == Cards.Length, 100));
            var chosen = Cards.Take(5).ToList();
            foreach (var item in pick.cards.Select(c => c.GetComponent<CardPickItem>()))
            {
                if (chosen.Contains(item.cardData.Value.propId)) item.btn.onClick.Invoke();
            }
            pick.start.onClick.Invoke();
            EngineLoop.Step();

            Assert.Equal(chosen.OrderBy(x => x), GameController.Instance.playerCards.OrderBy(x => x));
            Assert.Equal(5, GameController.Instance.playerOneView.GetCardHand().Count);
            Assert.Equal(chosen.Count, FacadeMgr.gameData.EquipedCards.Count(id => id != 0));

            pick.leaveButton.onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 1000));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The tree asset's part: play the strongest upper card on the first free cell TTAIController found.
    class PlayFirstFreeCell : Action
    {
        public override TaskStatus OnUpdate()
        {
            var ai = TTAIController.Instance;
            if (ai.canPusCardViews == null || ai.canPusCardViews.Count == 0) return TaskStatus.Failure;
            ai.currentSelectPusView = ai.canPusCardViews[0];
            ai.currentSelectCard = ai.UpMax;
            return TaskStatus.Success;
        }
    }

    [Fact]
    public void On_its_turn_the_AI_plays_its_last_card_on_the_one_free_cell()
    {
        try
        {
            EnterCardScene();
            var gc = GameController.Instance;
            gc.playerCards = Cards.Take(5).ToList();
            gc.StartGame();
            gc.GetGameData().Turn = PlayerNumber.Two;
            var cells = gc.GetAreaList().SelectMany(r => r.parts).ToList();
            for (int i = 0; i < 7; i++)
            {
                var hand = (i % 2 == 0 ? gc.playerTwoView : gc.playerOneView).GetCardHand();
                Assert.True(gc.PlayCard(hand[0], cells[i]));
            }
            var aiObject = new GameObject("TTAIController");
            var ai = aiObject.AddComponent<TTAIController>();
            ai.bt = aiObject.AddComponent<BehaviorTree>();
            ai.bt.GetBehaviorSource().RootTask = new PlayFirstFreeCell();
            EngineLoop.Step();
            var last = gc.playerTwoView.GetCardHand().Single();

            Assert.True(gc.PlayCard(gc.playerOneView.GetCardHand()[0], cells[7]));
            EngineLoop.Run(3);

            Assert.Same(cells[8], ai.canPusCardViews.Single());
            Assert.Same(last, cells[8].Card);
            Assert.True(gc.GetGameData().IsOver);
            Assert.Empty(gc.playerTwoView.GetCardHand());
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_speech_clip_stops_at_the_refused_login_of_the_speech_service_and_writes_no_audio()
    {
        try
        {
            GameHost.BootToLogin();
            var errors = new List<string>();
            Application.logMessageReceivedThreaded += (m, s, t) => { if (t == LogType.Exception || t == LogType.Error) errors.Add(m); };
            new GameObject("TTSMgr").AddComponent<TTSMgr>();
            // The clip's behaviour as 语音合成功能.CreatePlayable makes it, then the timeline's play callback.
            var clip = new ShowText { data = new 文本信息 { content = "Hello" } };
            clip.OnBehaviourPlay(default, default);

            Assert.False(File.Exists(PathMgr.PersistentDataPath + "/Hello.wav"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_trial_build_goes_from_the_splash_to_the_wishlist_screen_instead_of_Login()
    {
        try
        {
            GameHost.Reset();
            Program.CreateFirstScene();
            // isTrail is an inspector flag, read when the FacadeMgr's Awake fills the screen table: set it and
            // fill the table again as that Awake would have.
            Object.FindObjectOfType<FacadeMgr>().isTrail = true;
            ((System.Collections.IDictionary)typeof(SystemNames).GetField("systems", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
            FacadeMgr.systemNames.Initialize();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "AddToFav", 5000));
            var wish = FacadeMgr.uiMgr.OpenUI(SystemType.AddToFaviour);
            Assert.IsType<AddToFaviour>(wish);

            ((AddToFaviour)wish).closeBtn.onClick.Invoke();
            EngineLoop.Run(5);
            Assert.Equal("AddToFav", SceneManager.GetActiveScene().name);
        }
        finally
        {
            GameHost.Reset();
        }
    }
}
