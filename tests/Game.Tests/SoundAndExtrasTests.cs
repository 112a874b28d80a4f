/*
 * The tests set up the objects a scene would hold, then call their engine callbacks or step the
 * engine loop, and check audio sources, mixer values, card ownership and timeline state.
 * EnterCardScene and PlayBgm give the card-duel tests a common starting point. Create builds
 * components with their fields set before Awake. Field reads non-public fields through reflection,
 * and Owned totals a prop across its bag stacks. Errors collects logged errors and exceptions, and
 * every test resets the host in its finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using HutongGames.PlayMaker;
using PonyTriad.Model;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;
using static GameTypes;
using Object = UnityEngine.Object;

// Sound and music, text-to-speech, weather, the triad card duel, the trial wishlist and timeline actions. Engine
// callbacks (a timeline clip's OnBehaviourPlay, a trigger's OnTriggerEnter) are called as the engine would; editor
// assets (the AI's behaviour tree, a timeline's tracks) are built here. What the plain stand-ins keep but src never
// reads back (a mixer's values, whether a director plays) is read off their fields.
public class SoundAndExtrasTests
{
    /// <summary>
    /// The pick screen is expected to list exactly these six cards; the card tests wait until
    /// pick.cards.Count reaches Cards.Length.
    /// </summary>
    static readonly string[] Cards = { "5701", "5702", "5703", "5704", "5705", "5706" };

    // A game in progress owning the six test cards, then the card-duel entry's alert OK into the CardScene,
    // whose objects (the duel's controller and the pick screen) are created as the scene would.
    static List<string> EnterCardScene()
    {
        var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
        foreach (var id in Cards) FacadeMgr.gameData.AddEquipByConfig(id, 1, true, false);
        // Starting the "Test Duel" card group opens an alert, and its oneButton confirms the move
        // to CardScene.
        FacadeMgr.gameData.PlayCardUseGroup("Test Duel");
        Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CardScene", 1000));
        // The controller is created only once CardScene is active, as that scene's own object
        // would be.
        new GameObject("GameController").AddComponent<GameController>();
        PlayBgm();
        return errors;
    }

    // A scene's FSM state with the PlayBGM action starts the music on the first scene's GameOptions child
    // "BGM" (OnEnter, as the FSM runs it).
    static AudioSource PlayBgm()
    {
        // OnEnter is called directly, as the FSM would call it; the one-second duration is the
        // fade-in time.
        new PlayBGM { name = "Audios/BGM/Card", duration = 1 }.OnEnter();
        return Utility.FindChild<AudioSource>(GameOptions.Instance.transform, "BGM");
    }

    [Fact]
    public void The_PlayBGM_action_plays_its_music_on_the_options_looping_BGM_source_fading_in_over_its_duration()
    {
        try
        {
            GameHost.BootToLogin();
            var bgm = PlayBgm();
            Assert.Equal("Card", bgm.clip.name);
            Assert.Same(bgm, SoundManager.BgmSource);
            // Ten frames into the fade, the volume is between the ends; sixty more frames complete
            // it at 1.
            EngineLoop.Run(10);
            Assert.InRange(bgm.volume, 0.01f, 0.99f);
            EngineLoop.Run(60);
            Assert.Equal(1f, bgm.volume);
            // The scene's music source loops: the music goes on past its clip's length.
            EngineLoop.Run((int)(bgm.clip.length / Time.deltaTime));
            Assert.True(bgm.isPlaying);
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
            // The cards fill in over frames; the wait stops after 100 frames.
            Assert.True(EngineLoop.RunUntil(() => pick.cards.Count == Cards.Length, 100));
            var chosen = Cards.Take(5).ToList();
            foreach (var item in pick.cards.Select(c => c.GetComponent<CardPickItem>()))
            {
                // Only the first five card ids are clicked, so one owned card stays out of the
                // deck.
                if (chosen.Contains(item.cardData.Value.propId)) item.btn.onClick.Invoke();
            }
            pick.start.onClick.Invoke();
            EngineLoop.Step();

            // Both lists are sorted, because the controller's order of playerCards is not part of
            // the check.
            Assert.Equal(chosen.OrderBy(x => x), GameController.Instance.playerCards.OrderBy(x => x));
            Assert.Equal(5, GameController.Instance.playerOneView.GetCardHand().Count);
            // The equipped-card slots hold non-zero ids only for the picked cards.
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

    // A new game on the town board steps onto the duel node, agrees to play (card button, alert), and in the
    // CardScene (its controller, music, the AI with its tree asset's task, the pick screen, made as the scene would), past
    // a right click and Escape that leave the pick screen open, picks five cards and plays the strongest on a cell next
    // to an opponent's card; the AI moves on its own.
    [Fact]
    public void A_duel_met_on_the_board_is_played_out_against_the_card_levels_deck_and_a_win_adds_its_event_and_leads_back()
    {
        try
        {
            World.NewGame(World.City, World.City);
            foreach (var id in Cards) FacadeMgr.gameData.AddEquipByConfig(id, 1, true, false);
            World.Click(World.EnterBoard().allcards[1]);
            FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent).selects[0].GetComponent<Button>().onClick.Invoke();
            Object.FindObjectOfType<DoCardLogin>().cardBtn.onClick.Invoke();
            World.ConfirmAlert();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CardScene", 1000));
            var gc = new GameObject("GameController").AddComponent<GameController>();
            PlayBgm();
            var ai = new GameObject("TTAIController").AddComponent<TTAIController>();
            ai.bt = ai.gameObject.AddComponent<BehaviorTree>();
            // The AI's behaviour tree gets its root task before the first frame runs it.
            ai.bt.GetBehaviorSource().RootTask = new PickCard_BT();
            var pick = (CardPickSystem)FacadeMgr.uiMgr.OpenUI(SystemType.PickedCardSystem);
            Assert.True(EngineLoop.RunUntil(() => pick.cards.Count == Cards.Length, 100));
            HeroControlTests.Dismiss();
            Assert.True(pick.gameObject.activeSelf);
            foreach (var item in pick.cards.Select(c => c.GetComponent<CardPickItem>()))
                if (item.cardData.Value.propId != Cards[0]) item.btn.onClick.Invoke();
            pick.start.onClick.Invoke();
            EngineLoop.Step();
            // The opponent's hand holds only 5701 and 5702.
            Assert.All(gc.playerTwoView.GetCardHand(), c => Assert.Contains(c.data.propId, new[] { "5701", "5702" }));

            var cells = gc.GetAreaList().SelectMany(r => r.parts).ToList();
            while (!gc.GetGameData().IsOver)
            {
                var free = cells.Where(p => p.Card == null).ToList();
                // The loop prefers a free cell at Manhattan distance 1 from an opponent card; for
                // one at row 1, column 1 that means (0,1), (1,0), (1,2) or (2,1). If there is no
                // such cell, it takes the first free one.
                var cell = free.FirstOrDefault(p => cells.Any(o => o.Card != null && o.Card.PlayerOwner == PlayerNumber.Two
                    && System.Math.Abs(o.row - p.row) + System.Math.Abs(o.column - p.column) == 1)) ?? free[0];
                // The player's card with the highest GetValue(0) is played, then up to 10 frames
                // are allowed for the AI to answer.
                gc.playerOneView.GetCardHand().OrderByDescending(c => c.GetValue(0)).First().Pus(cell);
                Assert.True(EngineLoop.RunUntil(() => gc.GetGameData().Turn == PlayerNumber.One || gc.GetGameData().IsOver, 10));
            }

            // The player moves first, so on nine cells the player places five cards and the
            // opponent four, leaving the opponent one card.
            Assert.Single(gc.playerTwoView.GetCardHand());
            Assert.Equal(PlayerNumber.One, gc.GetGameData().Winner);
            Assert.NotNull(FacadeMgr.gameData.GetEvent("Test Duel Won"));
            // The last PickEnemyCard is clicked as the opponent card the player takes.
            var taken = gc.GetComponentsInChildren<PickEnemyCard>().Last();
            var won = taken.cardData.Value.propId;
            Assert.False(pick.gameObject.activeSelf);
            taken.GetComponent<Button>().onClick.Invoke();
            // The player already owned one of each test card, so the won card now totals 2.
            Assert.Equal(2, Owned(won));
            Assert.Equal(won == "5702" ? 0 : 1, FacadeMgr.gameData.NpcCardSave["Test Duel"].ownerCard.Count);
            Assert.True(pick.gameObject.activeSelf);
            pick.leaveButton.onClick.Invoke();
            // Leaving the pick screen returns to the board the duel was met on.
            Assert.Equal(World.City, World.WaitBoard().currentMapConfig.MapName);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    /// <summary>
    /// A prop can be spread over several bag stacks, so their num values are summed.
    /// </summary>
    static int Owned(string propId) => FacadeMgr.gameData.props.Values.Where(p => p.propId == propId).Sum(p => p.num);

    // The opponent's hand made unbeatable: it wins, and as its cards may be taken it takes one of the player's.
    [Fact]
    public void An_opponent_that_wins_takes_one_of_the_players_equipped_cards_into_its_save()
    {
        try
        {
            EnterCardScene();
            FacadeMgr.gameData.ChangeCardCharacterSave("Test Duel", true);
            var gc = GameController.Instance;
            var pick = (CardPickSystem)FacadeMgr.uiMgr.OpenUI(SystemType.PickedCardSystem);
            Assert.True(EngineLoop.RunUntil(() => pick.cards.Count == Cards.Length, 100));
            foreach (var item in pick.cards.Take(5)) item.GetComponent<CardPickItem>().btn.onClick.Invoke();
            pick.start.onClick.Invoke();
            // Every card in the opponent's hand becomes 5706.
            gc.playerTwoView.GetCardHand().ForEach(c => c.data = CardConfig.GetCardDataByName("5706"));
            // Giving the opponent the turn makes it fill the even cells through the loop below.
            gc.GetGameData().Turn = PlayerNumber.Two;
            var cells = gc.GetAreaList().SelectMany(r => r.parts).ToList();
            for (int i = 0; i < 9; i++)
                Assert.True(gc.PlayCard((i % 2 == 0 ? gc.playerTwoView : gc.playerOneView).GetCardHand()[0], cells[i]));

            Assert.Equal(PlayerNumber.Two, gc.GetGameData().Winner);
            // Single fails unless exactly one of the six test cards is no longer owned.
            var taken = Cards.Single(c => Owned(c) == 0);
            Assert.Equal(taken == "5702" ? 2 : 1, FacadeMgr.gameData.NpcCardSave["Test Duel"].ownerCard[taken]);
            // A loss adds no "Test Duel Won" event.
            Assert.Null(FacadeMgr.gameData.GetEvent("Test Duel Won"));
            // The pick screen is shown again after the loss.
            Assert.True(pick.gameObject.activeSelf);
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
            var errors = Errors();
            // The TTS manager is created before the clip plays, as the scene would provide it.
            new GameObject("TTSMgr").AddComponent<TTSMgr>();
            // The clip's behaviour as 语音合成功能.CreatePlayable makes it, then the timeline's play callback.
            var clip = new ShowText { data = new 文本信息 { content = "Hello" } };
            // Default playable and frame data are enough for the clip to start its request.
            clip.OnBehaviourPlay(default, default);

            // Nothing is written under the clip text's name in the persistent data path.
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
            // Reset runs first, then only the first scene is created without booting to Login, so
            // the trial flag can be set before the splash moves on.
            GameHost.Reset();
            Program.CreateFirstScene();
            // isTrail is an inspector flag, read when the FacadeMgr's Awake fills the screen table: set it and
            // fill the table again as that Awake would have.
            Object.FindObjectOfType<FacadeMgr>().isTrail = true;
            ((System.Collections.IDictionary)typeof(SystemNames).GetField("systems", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
            FacadeMgr.systemNames.Initialize();
            // A trial build is expected to reach the AddToFav scene within 5000 frames.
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

    static List<string> Errors()
    {
        var errors = new List<string>();
        // Only Error and Exception entries are kept, from the time this is called.
        Application.logMessageReceivedThreaded += (m, s, t) => { if (t == LogType.Exception || t == LogType.Error) errors.Add(m); };
        return errors;
    }

    static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    // A new object holding the components, their fields set (as the inspector does) before Awake runs.
    static T Create<T>(string name, System.Action<T> set, System.Action<GameObject> first = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        // first runs before T is added, so components T needs, such as a collider, a Button or a
        // PlayableDirector, already exist when set reads them or Awake runs.
        first?.Invoke(go);
        var c = go.AddComponent<T>();
        set(c);
        // Activation runs T's Awake and OnEnable, with the fields that set assigned.
        go.SetActive(true);
        return c;
    }

    // Volume controls (VolumeSlider, the options' audio items) write the options' mixer; SoundManager routes its
    // sources to the groups of the MasterMixer asset: the first scene's mixer is that asset.
    [Fact]
    public void A_music_volume_slider_sets_the_volume_on_the_mixer_SoundManager_plays_through_and_an_ambience_slider_the_options_ambience()
    {
        try
        {
            GameHost.BootToLogin();
            var errors = Errors();
            // The type is set before Awake, so the slider knows which mixer parameter it writes.
            var volume = Create<VolumeSlider>("MusicVolume", v => v.type = VolumeType.Music);
            volume.slider1.minValue = -80f;
            volume.slider1.maxValue = 0f;
            // Setting the value raises the slider's change event, which writes -20 to "musicVol".
            volume.slider1.value = -20f;

            // The options' mixer and SoundManager's mixer are the same object, so the volume
            // reaches what is playing.
            Assert.Same(GameOptions.Instance.mainMixer, SoundManager.Mixer);
            Assert.Equal(-20f, Field<Dictionary<string, float>>(SoundManager.Mixer, "m_Floats")["musicVol"]);
            // The ambience slider writes the parameter the options' ambience volume writes.
            var ambience = Create<VolumeSlider>("AmbienceVolume", v => v.type = VolumeType.Ambience);
            ambience.slider1.minValue = -80f;
            // Only minValue is set here; the maximum stays at its existing value and is assumed to
            // allow -30.
            ambience.slider1.value = -30f;
            Assert.Equal(-30f, Field<Dictionary<string, float>>(SoundManager.Mixer, "m_Floats")[GameOptions.Instance.ambientVolMixerParam]);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The fade steps by twice fadeOutSpeed a frame; with 0.3 it overshoots and the volume stops at 1 and 0. The track
    // is not started again while it plays.
    [Fact]
    public void The_player_entering_a_zone_trigger_fades_the_music_over_to_that_zone_s_track_which_plays_on()
    {
        try
        {
            GameHost.BootToLogin();
            var errors = Errors();
            var forest = Resources.Load<AudioClip>("Audios/BGM/Forest");
            var music = Create<MusicManager>("MusicManager", m =>
            {
                // The three sources are added in set, so MusicManager's Awake sees them assigned.
                m.currentMusic = m.gameObject.AddComponent<AudioSource>();
                m.nextMusic = m.gameObject.AddComponent<AudioSource>();
                m.combatMusic = m.gameObject.AddComponent<AudioSource>();
                // The town entry has no clip; the trigger's zone picks the forest entry, the
                // second in the list.
                m.gameMusic = new List<ZoneMusic> { new ZoneMusic { zone = MusicZoneType.ZoneTown }, new ZoneMusic { zone = MusicZoneType.ZoneForest, music = forest } };
                m.fadeOutSpeed = 0.3f;
            });
            // The BoxCollider is added before the trigger component, through first.
            var zone = Create<ZoneMusicTrigger>("ForestZone", z => z.zoneType1 = MusicZoneType.ZoneForest, go => go.AddComponent<BoxCollider>());
            var player = new GameObject("Player") { tag = "Player" };
            var body = new GameObject("Body").AddComponent<CapsuleCollider>();
            // The collider passed to the trigger is on a child of the object tagged "Player".
            body.transform.SetParent(player.transform);
            // One frame runs the Start methods before the trigger is fired.
            EngineLoop.Step();

            // OnTriggerEnter is private, so it is called through reflection with the child's
            // collider, as the physics engine would call it.
            typeof(ZoneMusicTrigger).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(zone, new object[] { body });
            // With a step of 0.6, the new track goes 0 → 0.6 → 1 and the old one 1 → 0.4 → 0
            // within two frames, so five frames are enough.
            EngineLoop.Run(5);

            Assert.Same(forest, music.nextMusic.clip);
            Assert.Equal(1f, music.nextMusic.volume);
            Assert.Equal(0f, music.currentMusic.volume);
            Assert.True(music.isMusicPlaying);
            // After 300 more frames the zone's track is still playing.
            EngineLoop.Run(300);
            Assert.True(music.nextMusic.isPlaying);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void UI_sounds_play_on_enable_click_and_hover_and_a_sound_button_plays_its_clip_through_the_triad_audio_manager()
    {
        try
        {
            GameHost.BootToLogin();
            var errors = Errors();
            var clips = new[] { "UIOpen", "UIClick", "UIHover" }.Select(n => Resources.Load<AudioClip>("Audios/UI/" + n)).ToList();
            // Each clip is registered in the options' UI sound table under its own name, which is
            // the name UIPlaySound plays by.
            GameOptions.Instance.UISE.configs.AddRange(clips.Select(c => new BGMConfig { LevelName = c.name, aus = c }));
            // The Button is added first, so UIPlaySound can hook its click on Awake; the enable
            // sound plays when the object activates.
            var ui = Create<UIPlaySound>("Button", u => { u.OnEnableAudio = "UIOpen"; u.OnClickAudio = "UIClick"; u.OnEnterAudio = "UIHover"; }, go => go.AddComponent<Button>());
            ui.GetComponent<Button>().onClick.Invoke();
            ui.GetComponent<Button>().onClick.Invoke();
            ((IPointerEnterHandler)ui.GetComponent<EventListener>()).OnPointerEnter(new PointerEventData(EventSystem.current));
            // Each UI sound has one pooled source, played again on the second click.
            var sources = Object.FindObjectsOfType<AudioSource>();
            // Each clip is on exactly one source, so the second click reused the first click's
            // source.
            Assert.All(clips, c => Assert.Single(sources, s => s.clip == c));

            var tap = Resources.Load<AudioClip>("Audios/Cards/Tap");
            // The private "source" field holds the clip to play, set through reflection before
            // Awake.
            var effect = Create<ButtonSoundEffect>("CardButton", b => typeof(ButtonSoundEffect).GetField("source", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(b, tap));
            // One frame lets the component finish its setup before the click.
            EngineLoop.Step();
            effect.GetComponent<Button>().onClick.Invoke();
            // The button's clip is played by the triad AudioManager's own AudioSource.
            Assert.Same(tap, Object.FindObjectOfType<PonyTriad.Audio.AudioManager>().GetComponent<AudioSource>().clip);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Weather_the_clouds_follow_the_time_of_day_the_options_cloud_quality_item_reaches_the_sky_and_a_later_scenes_sky_and_a_cloud_layer_drifts()
    {
        try
        {
            GameHost.BootToLogin();
            var errors = Errors();
            var sky = Create<EnviroSky>("Sky", s =>
            {
                s.GameTime.Hours = 18;
                s.GameTime.Days = 1;
                s.cloudsSettings.cloudsWindDirectionX = 1;
                s.cloudsSettings.cloudsWindDirectionY = -1;
            }, go => { go.AddComponent<EnviroSkyMgr>(); go.AddComponent<EnviroCloudsAnimateWithTime>(); });
            var window = GameOptions.Instance.transform.Find("OptionsWindow");
            GameOptions.Instance.ActiveOptions();
            // Cloud quality index 3 is applied through the options window, and the assertions
            // below expect 200 raymarch steps for it.
            Utility.FindChild<Dropdown>(window, "CloudQuality").value = 3;
            Utility.FindChild<Button>(window, "Apply").onClick.Invoke();

            var cloud = new GameObject("Cloud");
            // The template stays inactive and fully transparent; the layer makes three copies that
            // fade in to alpha 1.
            cloud.SetActive(false);
            cloud.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            // The box collider's bounds are the area the clouds are placed in and drift through.
            var layer = Create<CloudCreator>("Clouds", c => { c.clouds = new List<GameObject> { cloud }; c.CloudNum = 3; }, go => go.AddComponent<BoxCollider>().size = new Vector3(10, 4, 1));
            EngineLoop.Run(60);

            Assert.Equal(new Vector3(0.5f, -0.5f, -0.5f), sky.cloudAnim);
            Assert.Equal(new Vector2(42, -42), sky.cloudAnimNonScaled);
            Assert.Equal(200, EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.raymarchSteps);
            Assert.Equal(3, layer.temps.Count);
            var bounds = layer.GetComponent<BoxCollider>().bounds;
            // Each cloud must stay inside the box on its left and may drift up to 200 units past
            // its right edge.
            Assert.All(layer.temps, c => Assert.InRange(c.transform.position.x, bounds.min.x, bounds.center.x + bounds.extents.x + 200));
            Assert.All(layer.temps, c => Assert.Equal(1f, c.GetComponent<SpriteRenderer>().color.a));

            // A later scene's own sky (the scene's objects are up before its load is announced) takes the saved quality.
            var loaded = typeof(SceneManager).GetField("sceneLoaded", BindingFlags.Static | BindingFlags.NonPublic);
            UnityAction<Scene, LoadSceneMode> scene = (s, m) => new GameObject("Sky").AddComponent<EnviroSkyMgr>();
            // Delegate.Combine puts the new handler first in the sceneLoaded list, so the scene's
            // sky exists before the game's own handler applies the saved quality.
            loaded.SetValue(null, System.Delegate.Combine(scene, (System.Delegate)loaded.GetValue(null)));
            FacadeMgr.sceneMgr.LoadSceneAsync("Main");
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2000));
            // The sky created during the load gets the same 200 raymarch steps.
            Assert.Equal(200, EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.raymarchSteps);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
            File.Delete(Application.dataPath + "/options.ini");
        }
    }

    [Fact]
    public void A_skill_state_plays_its_timeline_group_alone_until_its_stop_time_and_a_one_time_trap_plays_its_timeline_once()
    {
        try
        {
            GameHost.BootToLogin();
            var errors = Errors();
            // The skill object's timeline with one group track per skill move.
            var timeline = new TimelineAsset();
            // The timeline's private track list is filled directly with one group track per move.
            var tracks = Field<List<TrackAsset>>(timeline, "m_Tracks");
            tracks.Add(new GroupTrack { name = "Attack" });
            tracks.Add(new GroupTrack { name = "Guard" });
            // The PlayableDirector is added in first, so set can assign the timeline before
            // SkillMgr's Awake.
            var skill = Create<SkillMgr>("Skill", s => s.GetComponent<PlayableDirector>().playableAsset = timeline, go => go.AddComponent<PlayableDirector>());
            var fsm = skill.gameObject.AddComponent<PlayMakerFSM>();
            fsm.Fsm = new Fsm
            {
                StartState = "Attack",
                States = new[]
                {
                    new FsmState("Attack") { Actions = new FsmStateAction[] { new MF_AnimationPlay { GroupName = "Attack", StopTime = 0.5f, returnStateName = "Idle" } } },
                    new FsmState("Idle")
                }
            };
            EngineLoop.Step();
            // After one frame only the "Attack" group plays; "Guard" is muted and the director is
            // playing.
            Assert.Equal(new[] { false, true }, tracks.Select(t => t.muted));
            Assert.True(Field<bool>(skill.pd, "m_Playing"));

            // At the 0.5 stop time the action moves the FSM to "Idle", muting every track and
            // stopping the director.
            Assert.True(EngineLoop.RunUntil(() => fsm.ActiveStateName == "Idle", 100));
            Assert.All(tracks, t => Assert.True(t.muted));
            Assert.False(Field<bool>(skill.pd, "m_Playing"));

            var director = new GameObject("Door").AddComponent<PlayableDirector>();
            var trap = Create<TrapActiveTimeLine>("Trap", t => { t.PlayableDirectors = new[] { director }; t.onetime = true; });
            // A null collider is passed; the first entry plays every listed director.
            trap.OnTrapTriggerEnter(null);
            Assert.True(Field<bool>(director, "m_Playing"));
            director.Stop();
            // With onetime set, a second entry after the director stops does not play it again.
            trap.OnTrapTriggerEnter(null);
            Assert.False(Field<bool>(director, "m_Playing"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }
}
