/*
 * Plays background music on two alternating AudioSources with crossfades, plus a third source for
 * combat. switchMusicIndex records which source is active. At 0 the active source is currentMusic,
 * so the next track fades in on nextMusic and the index becomes 1; at 1 the roles reverse. Outside
 * combat, Update polls every checkTime seconds and starts a random track for currentZone once both
 * sources are silent. Combat pauses the zone sources under the combat track until
 * StartStopCombatMusic(false) fades them back, and loading the lobby scene switches to looping
 * lobby music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    public AudioMixerGroup musicMixer;

  
    public AudioClip lobbyMusic;

    public List<ZoneMusic> gameMusic;

    public AudioClip combatMusicClip;


    public AudioSource currentMusic;
    public AudioSource nextMusic;
    public AudioSource combatMusic;

    public float fadeOutSpeed = 0.5f;

    public bool isMusicPlaying;

    public bool isInCombat;

    public string lobbySceneName = "Lobby";

    string lastScene = "";

    private float checkTime = 5.0f;


    private MusicZoneType currentZone;

    /// <summary>
    /// Looks the manager up once and caches it; callers still null-check, since FindObjectOfType
    /// returns null when no manager exists.
    /// </summary>
    public static MusicManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<MusicManager>();
            }
            return _Instance;
        }
    }

    private static MusicManager _Instance;

    private int switchMusicIndex;

    private float checkTimer;

    private void Start()
    {
        currentMusic.outputAudioMixerGroup = musicMixer;
        nextMusic.outputAudioMixerGroup = musicMixer;
        combatMusic.outputAudioMixerGroup = musicMixer;

        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        checkTimer -= Time.deltaTime;

        // During combat the timer is not reset and stays at or below zero, so the check runs on
        // the first frame after combat ends.
        if (checkTimer <= 0) {
            
            if (!isInCombat) {
                TrackDonePlayNext();
                checkTimer = checkTime;
            }
        }
    }

    public void TrackDonePlayNext()
    {
        // Both branches wait until neither source is playing, which is how the end of a
        // non-looping zone track is detected. force is passed so the same zone plays again.
        if (switchMusicIndex == 0)
        {
            if (!nextMusic.isPlaying && !currentMusic.isPlaying)
            {
                Debug.Log("[MusicManager] Track Done, Playing Next.");
                StartRandomZoneMusic(currentZone, true);
            }
        }
        else if (switchMusicIndex == 1)
        {
            if (!currentMusic.isPlaying && !nextMusic.isPlaying)
            {
                Debug.Log("[MusicManager] Track Done, Playing Next.");
                StartRandomZoneMusic(currentZone, true);
            }
        }
    }

    public void PlayLobbyMusic() {

        if (lobbyMusic == null) {
            Debug.Log("[MusicManager] Lobby Music is not set.");
            return;
        }
        nextMusic.Stop();
        switchMusicIndex = 0;
        currentMusic.loop = true;
        currentMusic.clip = lobbyMusic;
        currentMusic.volume = 1;
        currentMusic.Play();
        Debug.Log("[MusicManager] Start Lobby Music.");
    }

    public void StartRandomZoneMusic(MusicZoneType zone1, bool force)
    {

        if (isInCombat) {
            return;
        }

        // Re-entering the active zone is ignored unless force is set, as it is for the
        // end-of-track poll.
        if (currentZone == zone1 && !force) {
            return;
        }

        List<ZoneMusic> zonemusic = new List<ZoneMusic>();

        //return random songs in the zone
        for (int i = 0; i < gameMusic.Count; i++) {
            if (gameMusic[i].zone == zone1) {
                zonemusic.Add(gameMusic[i]);
            }

        }

        if (zonemusic.Count == 0) {
            return;
        }


        // Random.Range with int arguments excludes the upper bound, so three matching tracks give
        // an index of 0, 1 or 2.
        int rand = Random.Range(0, zonemusic.Count);
        Debug.Log("[MusicManager] Start Random Zone Music, Type: "+zone1+" index: "+rand);

        if (zonemusic.Count == 1) {
            rand = 0;
        }

        // currentZone is set before the clip check, so a zone whose chosen entry has no clip still
        // becomes the zone that the poll retries.
        currentZone = zone1;
      

        if (zonemusic[rand].music == null) {
            Debug.Log("[MusicManager] zone Music not set for: " + zone1);
            return;
        }

        StartNextMusic(zonemusic[rand].music, false);
    }

    public void StartNextMusic(AudioClip nextClip, bool isLoop)
    {
        // The second test is a plain if, but the fade coroutine always yields at least once before
        // flipping switchMusicIndex, so only one branch runs per call.
        if (switchMusicIndex == 0)
        {
            nextMusic.loop = isLoop;
            nextMusic.clip = nextClip;
            StartCoroutine(FadeInOutMusic2());
        }
        if (switchMusicIndex == 1)
        {
            currentMusic.loop = isLoop;
            currentMusic.clip = nextClip;
            StartCoroutine(FadeInOutMusic1());

        }
    }

    public void StartStopCombatMusic(bool isCombat) {

        if (isCombat) {

            if (combatMusicClip == null) {
                Debug.Log("[MusicManager] Combat music not set.");
                return;
            }

            combatMusic.loop = true;
            combatMusic.clip = combatMusicClip;
            StartCoroutine(StartCombatMusic());
            StartCoroutine(PauseMusics());
            Debug.Log("[MusicManager] Starting combat music.");
        }
        else {
            StartCoroutine(StopCombatMusic());
            StartCoroutine(ResumeMusics());
            Debug.Log("[MusicManager] Stopping combat music & resuming main music.");
        }

        // Set after the coroutines start; while true, it blocks StartRandomZoneMusic and the
        // Update poll.
        isInCombat = isCombat;
    }

    private IEnumerator StartCombatMusic()
    {

        combatMusic.volume = 0;
        combatMusic.Play();


        while (combatMusic.volume < 1)
        {
            // Each step adds fadeOutSpeed * 2, so the default of 0.5 reaches full volume in one
            // step and 0.05 takes ten. Each wait lasts at least a frame, because 0.001 seconds is
            // shorter than one.
            combatMusic.volume = combatMusic.volume + fadeOutSpeed * 2;

            yield return new WaitForSeconds(0.001f);
        }
    }

    private IEnumerator StopCombatMusic()
    {
        while (combatMusic.volume > 0)
        {
            combatMusic.volume = combatMusic.volume - fadeOutSpeed * 2;

            yield return new WaitForSeconds(0.001f);
        }

        combatMusic.Stop();
    }


    private IEnumerator PauseMusics()
    {

        // Both sources fade down together and are paused once nextMusic reaches zero.
        while (nextMusic.volume > 0)
        {
            currentMusic.volume = currentMusic.volume - fadeOutSpeed * 2;
            nextMusic.volume = nextMusic.volume - fadeOutSpeed * 2;

            yield return new WaitForSeconds(0.001f);
        }


        currentMusic.Pause();
        nextMusic.Pause();
    }

    public IEnumerator ResumeMusics()
    {

        // Only the active source is restarted from zero volume and faded up; the idle one stays
        // paused.
        if (switchMusicIndex == 0)
        {
            currentMusic.volume = 0;
            currentMusic.Play();

            while (currentMusic.volume < 1)
            {
                currentMusic.volume = currentMusic.volume + fadeOutSpeed * 2;
                yield return new WaitForSeconds(0.001f);
            }

            
        }
        if (switchMusicIndex == 1)
        {
            nextMusic.volume = 0;
            nextMusic.Play();

            while (nextMusic.volume < 1)
            {
                nextMusic.volume = nextMusic.volume + fadeOutSpeed * 2;
                yield return new WaitForSeconds(0.001f);
            }
        }

    }


    public IEnumerator FadeInOutMusic2()
    {
        nextMusic.volume = 0;
        nextMusic.Play();
        while (nextMusic.volume < 1)
        {
            currentMusic.volume = currentMusic.volume - fadeOutSpeed * 2;
            nextMusic.volume = nextMusic.volume + fadeOutSpeed * 2;
            yield return new WaitForSeconds(0.001f);
        }
        // After the crossfade the old source is silenced and stopped, and the index then marks
        // nextMusic as active.
        currentMusic.volume = 0;
        currentMusic.Stop();
        switchMusicIndex = 1;
        isMusicPlaying = true;
    }

    public IEnumerator FadeInOutMusic1()
    {
        currentMusic.volume = 0;
        currentMusic.Play();

        while (currentMusic.volume < 1)
        {
            nextMusic.volume = nextMusic.volume - fadeOutSpeed * 2;
            currentMusic.volume = currentMusic.volume + fadeOutSpeed * 2;
            yield return new WaitForSeconds(0.001f);
        }
        nextMusic.volume = 0;
        nextMusic.Stop();
        switchMusicIndex = 0;
        isMusicPlaying = true;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {

        // Compares the active scene's name, not the loaded scene parameter, so lobby music starts
        // only on a change into the scene named lobbySceneName.
        if (lastScene != SceneManager.GetActiveScene().name)
        {
            

            if (SceneManager.GetActiveScene().name == lobbySceneName) {
                PlayLobbyMusic();
            }
        }
        lastScene = SceneManager.GetActiveScene().name;

    }

    void OnEnable()
    {
        //Tell our 'OnLevelFinishedLoading' function to start listening for a scene change as soon as this script is enabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        //Tell our 'OnLevelFinishedLoading' function to stop listening for a scene change as soon as this script is disabled. Remember to always have an unsubscription for every delegate you subscribe to!
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

}
