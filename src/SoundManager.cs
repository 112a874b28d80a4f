/*
 * Static audio helpers on a singleton. Each sound gets an AudioSource on a new GameObject, routed
 * through the Music, SFX or Voice group of a mixer loaded on first use, with DOTween fades for
 * smooth starts and stops. Clips are cached by name in one dictionary filled from the GameOptions
 * BGM and UI sound configs. Voice uses one shared source on the singleton, and music plays through
 * GameOptions' "BGM" child. Non-looping sounds destroy their objects about a second after the clip
 * ends, pooled UI sounds are kept and replayed by name, and two of the pools are cleared on
 * EndSceneLoaded.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Audio;

public class SoundManager : MonoSingleton<SoundManager>
{
    /// <summary>
    /// Clip cache keyed by lookup name. GetBGMAudio and GetUISe both fill it, so a BGM level name
    /// and a UI sound name that are equal share one entry. PlayVoice only reads it.
    /// </summary>
    private static Dictionary<string, AudioClip> audios = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Sources from PlayEffectUsePool, oldest first; used to cap how many are kept.
    /// </summary>
    private static Queue<AudioSource> auscaches = new Queue<AudioSource>();
    /// <summary>
    /// Single voice source, added to the singleton on the first PlayVoice call and reused after
    /// that.
    /// </summary>
    public static AudioSource audioSound;
    /// <summary>
    /// One reusable 2D source per clip name for Create2DAudio with usePool. Clearing it on scene
    /// change only drops the references.
    /// </summary>
    public Dictionary<string, AudioSource> pools = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Reusable sources for RoCoUISE, keyed by sound name. This pool is not cleared on scene
    /// change, so entries whose GameObject has been destroyed compare equal to null and are removed
    /// lazily in RoCoUISE.
    /// </summary>
    static Dictionary<string, AudioSource> uisePool = new Dictionary<string, AudioSource>();
    static AudioMixer mixer = null;
    public static AudioMixer Mixer
    {
        get
        {
            // Loaded once: in play mode through ResourceMgr, outside play mode straight from
            // Resources.
            if(mixer == null)
            {
                if (Application.isPlaying)
                {
                    mixer = ResourceMgr.Load<AudioMixer>("AudioMixer/MasterMixer");
                }
                else
                {
                    mixer = Resources.Load<AudioMixer>("AudioMixer/MasterMixer");
                }
            }
            return mixer;
        }
    }
    public static AudioMixerGroup GetMixerGroup(GameSoundType type)
    {
        // BGM maps to Master/Music, SE to Master/SFX, and every other type to Master/Voice; the
        // first matching group is used in each case.
        if (type == GameSoundType.BGM)
        {
            return Mixer.FindMatchingGroups("Master/Music")[0];
        }
        else   if (type == GameSoundType.SE)
        {
            return Mixer.FindMatchingGroups("Master/SFX")[0];
        }
        else
        {
            return Mixer.FindMatchingGroups("Master/Voice")[0];
        }
       
    }
    protected override void Initialize()
    {
        base.Initialize();
        // Registers OnSceneChange so the pooled references are dropped after each scene load.
        FacadeMgr.AddMessage(Commands.EndSceneLoaded, this, OnSceneChange);
    }

    public static AudioSource CreateSound(string audioClippath, float volume = 1,float pitch = 1 , float fadeInTime = 1, bool is3D = false, bool isLoop = true, GameSoundType type = GameSoundType.SE)
    {
        GameObject asobj = new GameObject();
        AudioSource au = asobj.AddComponent<AudioSource>();
        au.clip = ResourceMgr.LoadSound<AudioClip>("Audios/" + audioClippath);
        au.outputAudioMixerGroup = GetMixerGroup(type);
        au.loop = isLoop;
        au.pitch = pitch;
        // Starts silent and fades up to the requested volume over fadeInTime seconds, so even
        // volume 1 is not heard at full level at once.
        au.volume = 0;
        au.DOFade(volume, fadeInTime);
     
        au.spatialBlend = is3D ? 1 : 0;
        // Only full 3D sources get linear rolloff, which fades to silence at 15 units from the
        // listener.
        if (au.spatialBlend >= 0.9f)
        {
            au.rolloffMode = AudioRolloffMode.Linear;
            au.minDistance = 0;
            au.maxDistance = 15;
        }
        // Looping is the default, and looping objects are never destroyed here. A non-looping 2.5
        // s clip is destroyed 3.5 s after creation, or after 3 s if the clip failed to load.
        if (!isLoop)
        {
            Debug.Log(asobj + " " + audioClippath);
            if (asobj != null && au != null)
            {
                if (au.clip != null)
                {
                    Destroy(asobj, au.clip.length + 1);
                }
                else
                {
                    Destroy(asobj, 3);
                }
            }
        }
        au.dopplerLevel = 0;
        au.Play();
        return au;
    }
    /// <summary>
    /// Same setup for an already loaded clip. Naming the object after the clip requires audioClip
    /// to be non-null. Non-looping objects are always destroyed one second after the clip length.
    /// </summary>
    public static AudioSource CreateSound(AudioClip audioClip, float volume = 1, float pitch = 1, float fadeInTime = 1, bool is3D = false, bool isLoop = true, GameSoundType type = GameSoundType.SE)
    {
        GameObject asobj = new GameObject();
        AudioSource au = asobj.AddComponent<AudioSource>();
        au.clip = audioClip;
        au.outputAudioMixerGroup = GetMixerGroup(type);
        au.loop = isLoop;
        au.pitch = pitch;
        au.volume = 0;
        au.DOFade(volume, fadeInTime);

        au.spatialBlend = is3D ? 1 : 0;
        if (au.spatialBlend >= 0.9f)
        {
            au.rolloffMode = AudioRolloffMode.Linear;
            au.minDistance = 0;
            au.maxDistance = 15;
        }
        au.dopplerLevel = 0;
        au.Play();
        asobj.name = audioClip.name;
        if (!isLoop)
        {
            Destroy(asobj, au.clip.length+ 1);
        }
        return au;
    }

    public static void PlayVoice(string audioClippath, float volume = 1, float pitch = 1, float fadeInTime = 1, float fadeOutTime = 1.5f, bool is3D = false,bool isLoop = true)
    {
        // The cache is read but never written here, so a path that no other method has cached is
        // loaded again on each call.
        AudioClip ac = audios.ContainsKey(audioClippath) ? audios[audioClippath] : ResourceMgr.LoadSound<AudioClip>("Audios/" + audioClippath);
        // isLoop takes effect only when the shared source is first created; later calls keep the
        // first value.
        if (audioSound == null)
        {
            audioSound = MonoSingleton<SoundManager>.Instance.gameObject.AddComponent<AudioSource>();
            audioSound.loop = isLoop;
        }
        audioSound.outputAudioMixerGroup =GetMixerGroup( GameSoundType.SOUND);
        // Fades the current voice out over fadeInTime. The completion callback then swaps clip,
        // pitch and 3D blend, plays, and fades back up to volume over fadeOutTime. So fadeInTime
        // times the fade-out of the old voice and fadeOutTime the fade-in of the new one.
        audioSound.DOFade(0, fadeInTime).OnComplete(() =>
        {
            audioSound.clip = ac;
            audioSound.Play();
            audioSound.pitch = pitch;
            audioSound.DOFade(volume, fadeOutTime);
            audioSound.spatialBlend = is3D ? 1 : 0;
        });
    }

    /// <summary>
    /// 播放声音 
    /// </summary>
    public static AudioSource PlayEffect(AudioClip ac, bool isChild = false, Transform target = null, float pitch = 1, float volumeFactor = 1, bool is3D = false, bool isLoop = false, int priority = 128)
    {
        // Returns null for a null clip. With isChild the object is parented to target and follows
        // it, which needs a non-null target. Otherwise it is only placed at target's position when
        // a target is given.
        if (ac == null)
        {
            return null;
        }
        GameObject obj = new GameObject();
        AudioSource au = obj.AddComponent<AudioSource>();
        if (isChild)
        {
            obj.transform.SetParent(target);
            obj.transform.position = target.position;
        }
        else
        {
            if (target != null)
                obj.transform.position = target.position;
        }
        au.clip = ac;
        au.spatialBlend = is3D ? 1 : 0;
        if (au.spatialBlend >= 0.9f)
        {
            au.rolloffMode = AudioRolloffMode.Linear;
            au.minDistance = 0;
            au.maxDistance = 15;
        }
        au.outputAudioMixerGroup = GetMixerGroup(GameSoundType.SE);
        au.pitch = pitch;
        au.Play();
        // Volume, priority and loop are set right after Play. Looping sources are never destroyed
        // here; non-looping ones are destroyed one second after the clip length.
        au.volume = volumeFactor;
        au.dopplerLevel = 0;
        au.priority = priority;
        au.loop = isLoop;
        if (!isLoop)
        {
            Destroy(obj, ac.length + 1);
        }
        return au;
    }
    /// <summary>
    /// Loads the path exactly as given, without the "Audios/" prefix that CreateSound adds, and
    /// needs a non-null target in both branches.
    /// </summary>
    public static AudioSource PlayEffectUsePool(string audioClippath,bool isChild, Transform target, float pitch = 1, float volumeFactor = 1, bool is3D = true, bool isLoop = false, int priority = 128)
    {
        AudioClip ac = ResourceMgr.LoadSound<AudioClip>(audioClippath);
        if (ac == null)
        {
            return null;
        }
        GameObject obj = new GameObject();
        AudioSource au = obj.AddComponent<AudioSource>();
        if (isChild)
        {
            obj.transform.SetParent(target);
            obj.transform.position = target.position;
        }
        else
        {
            obj.transform.position = target.position;
        }
        au.clip = ac;
        au.spatialBlend = is3D ? 1 : 0;
        if (au.spatialBlend >= 0.9f)
        {
            au.rolloffMode = AudioRolloffMode.Linear;
            au.minDistance = 0;
            au.maxDistance = 15;
        }
        au.outputAudioMixerGroup = GetMixerGroup(GameSoundType.SE);
        au.pitch = pitch;
        au.Play();
        au.volume = volumeFactor;
        au.dopplerLevel = 0;
        au.priority = priority;
        au.loop = isLoop;
        // Once the queue reaches 12, the oldest AudioSource component is destroyed, leaving 11. On
        // the 12th call the first source goes silent, while its GameObject waits for its own timed
        // destroy.
        auscaches.Enqueue(au);
        if(auscaches.Count >= 12)
        {
            Destroy(auscaches.Dequeue());
        }
        // Destroyed one second after the clip length even when isLoop is true, so a looping effect
        // stops then.
        Destroy(obj, ac.length + 1);
        return au;
    }
    public static AudioSource PlayEffect(string audioClippath,bool isChild, Transform target, float pitch = 1, float volumeFactor = 1, bool is3D = true, bool isLoop = false, int priority = 128)
    {
        // Loads the path as given and returns null if loading fails. target must be non-null in
        // both branches.
        AudioClip ac = ResourceMgr.LoadSound<AudioClip>(audioClippath);
        if (ac == null)
        {
            return null;
        }
        GameObject obj = new GameObject();
        AudioSource au = obj.AddComponent<AudioSource>();
        if (isChild)
        {
            obj.transform.SetParent(target);
            obj.transform.position = target.position;
        }
        else
        {
            obj.transform.position = target.position;
        }
        au.clip = ac;
        au.spatialBlend = is3D ? 1 : 0;
        if (au.spatialBlend >= 0.9f)
        {
            au.rolloffMode = AudioRolloffMode.Linear;
            au.minDistance = 0;
            au.maxDistance = 15;
        }
        au.outputAudioMixerGroup = GetMixerGroup(GameSoundType.SE);
        au.pitch = pitch;
        au.Play();
        au.volume = volumeFactor;
        au.dopplerLevel = 0;
        au.priority = priority;
        au.loop = isLoop;
        // Destroyed one second after the clip length whatever isLoop says.
        Destroy(obj, ac.length + 1);
        return au;
    }

    /// <summary>
    /// Affects only the shared voice source, and only once PlayVoice has created it.
    /// </summary>
    public void ChangePitch(float pitch)
    {
        if (audioSound)
        {
            audioSound.pitch = pitch;
        }
    }

    /// <summary>
    /// Null until one of the PlayBGM or StopBGM methods has looked up the "BGM" child.
    /// </summary>
    public static AudioSource BgmSource
    {
        get
        {
            return bgmsource;
        }
    }

    private static AudioSource bgmsource;
    /// <summary>
    /// Switches at once, with no fade. It prefers a BGM config whose LevelName matches bgmPath and
    /// otherwise loads bgmPath as a resource path.
    /// </summary>
    public static void PlayBGM(string bgmPath)
    {
      
        if (bgmsource == null)
        {
            bgmsource = GameOptions.Instance.transform.FindChild<AudioSource>("BGM");
        }
        AudioClip aus = GetBGMAudio(bgmPath);
        if (aus != null)
        {
            bgmsource.clip = aus;
        }
        else
        {

            bgmsource.clip = ResourceMgr.LoadSound<AudioClip>(bgmPath);
        }
        
        bgmsource.Play();
    }

    /// <summary>
    /// Same clip choice as the single-argument overload, then restarts from silence and fades to
    /// full volume over duration seconds.
    /// </summary>
    public static void PlayBGM(string bgmPath,float duration)
    {
        if (bgmsource == null)
        {
            bgmsource = GameOptions.Instance.transform.FindChild<AudioSource>("BGM");
        }
        AudioClip aus = GetBGMAudio(bgmPath);
        if (aus != null)
        {
            bgmsource.clip = aus;
        }
        else
        {
            bgmsource.clip = ResourceMgr.LoadSound<AudioClip>(bgmPath);
        }
        bgmsource.volume = 0;
        bgmsource.DOFade(1, duration);
        bgmsource.Play();
    }

    public static AudioClip GetBGMAudio(string name)
    {
        // Searches each BGMS group in order for the first config whose LevelName equals name, then
        // caches its clip. A miss returns null without caching, so the search runs again next
        // time. A name already cached by GetUISe returns that clip.
        if (!audios.ContainsKey(name))
        {
            for (int i = 0; i < GameOptions.Instance.BGMS.Length; i++)
            {
                BGMConfig cf = GameOptions.Instance.BGMS[i].configs.Find(x => x.LevelName.Equals(name));
                if (cf != null)
                {
                    audios.Add(name, cf.aus);
                    return audios[name];
                }
            }
            return null;
        }
        return audios[name];
    }

    public static void PlayBGM(AudioClip aus)
    {
        if (bgmsource == null)
        {
            bgmsource = GameOptions.Instance.transform.FindChild<AudioSource>("BGM");
        }
        // Returns early whenever this clip is already assigned, whether or not it is playing or
        // audible. Otherwise it fades out over 0.5 s, swaps and plays, then fades up to 1 over 1
        // s.
        if (bgmsource.clip == aus)
        {
            return;
        }
        else
        {
            bgmsource.DOFade(0, 0.5f).OnComplete(() =>
            {
                bgmsource.clip = aus;
                bgmsource.Play();
                bgmsource.DOFade(1, 1);
            });
        }
    }

    public static void StopBGM()
    {
        if (bgmsource == null)
        {
            bgmsource = GameOptions.Instance.transform.FindChild<AudioSource>("BGM");
        }
        // Only fades to silence over 0.5 s. The source is not stopped and keeps its clip.
        bgmsource.DOFade(0, 0.5f);
    }

    public static AudioClip GetUISe(string UISEName)
    {
        // Finds a UI sound config by LevelName in GameOptions.UISE and caches its clip, returning
        // null when none matches. The cache is shared with BGM lookups.
        if (!audios.ContainsKey(UISEName))
        {
            BGMConfig cf = GameOptions.Instance.UISE.configs.Find(x => x.LevelName.Equals(UISEName));
            if (cf == null)
            {
                return null;
            }
            audios.Add(UISEName, cf.aus);
        }
        return audios[UISEName];
      
    }

    void OnSceneChange(params object[] parms)
    {
        // Clears references only. uisePool is left alone and prunes itself inside RoCoUISE.
        pools.Clear();
        auscaches.Clear();
    }

    public static void RoCoUISE(string sound)
    {

        // Keeps one source per sound name. A destroyed entry is removed first. A live one is
        // stopped and replayed, so quick repeats restart the sound instead of layering it.
        // Otherwise a new 2D SFX source is created and kept, even when no config matched and the
        // clip is null.
        if (uisePool.ContainsKey(sound) && uisePool[sound] == null)
        {
            uisePool.Remove(sound);
        }

        if (uisePool.ContainsKey(sound))//跳出对象池
        {
            uisePool[sound].Stop();
            uisePool[sound].Play();
            return;
        }
        AudioClip clip = GetUISe(sound);
        GameObject asobj = new GameObject();
        AudioSource au = asobj.AddComponent<AudioSource>();
        au.outputAudioMixerGroup = GetMixerGroup(GameSoundType.SE);
        au.volume = 1;
        au.clip = clip;
        au.Play();
        uisePool.Add(sound, au);
    }
    public static void Create2DAudio(string UISEName, bool usePool = false)
    {
        Debug.Log(UISEName);
        // Returns quietly when no UI sound matches the name.
        AudioClip clip = GetUISe(UISEName);
        if (clip == null)
        {
            return;
        }
        string name;
        AudioSource au;
        // With usePool, one lasting source per clip name is replayed, and Play on a source that is
        // already playing restarts it. Without the pool, a throwaway source is destroyed one
        // second after the clip length.
        if (usePool)
        {
            name = clip.name;
            if (MonoSingleton<SoundManager>.Instance.pools.ContainsKey(name))
            {
                MonoSingleton<SoundManager>.Instance.pools[name].Play();
            }
            else
            {
                GameObject asobj = new GameObject();
                au = asobj.AddComponent<AudioSource>();
                au.outputAudioMixerGroup = GetMixerGroup(GameSoundType.SE);
                au.volume = 1;
                au.clip = clip;
                MonoSingleton<SoundManager>.Instance.pools.Add(name, au);
                au.Play();
            }
        }
        else
        {
            GameObject asobj = new GameObject();
            AudioSource aus = asobj.AddComponent<AudioSource>();
            aus.outputAudioMixerGroup = GetMixerGroup(GameSoundType.SE);
            aus.volume = 1;
            aus.clip = clip;
            Destroy(asobj, clip.length + 1);
            aus.Play();
        }
    }

    public static void Create2DAudio(AudioClip audio, bool usePool = false)
    {
        // Same as the name overload, but takes the clip directly.
        AudioClip clip = audio;
        if (clip == null)
        {
            return;
        }
        string name;
        AudioSource au;
        if (usePool)
        {
            name = clip.name;
            if (MonoSingleton<SoundManager>.Instance.pools.ContainsKey(name))
            {
                MonoSingleton<SoundManager>.Instance.pools[name].Play();
            }
            else
            {
                GameObject asobj = new GameObject();
                au = asobj.AddComponent<AudioSource>();
                au.outputAudioMixerGroup = GetMixerGroup(GameSoundType.SE);
                au.volume = 1;
                au.clip = clip;
                MonoSingleton<SoundManager>.Instance.pools.Add(name, au);
                au.Play();
            }
        }
        else
        {
            GameObject asobj = new GameObject();
            AudioSource aus = asobj.AddComponent<AudioSource>();
            aus.outputAudioMixerGroup = GetMixerGroup(GameSoundType.SE);
            aus.volume = 1;
            aus.clip = clip;
            Destroy(asobj, clip.length + 1);
            aus.Play();
        }
    }

    public static AudioSource Create2DAudio(string path, GameSoundType type, float volume = 1f, bool usePool = false)
    {
        AudioSource audio = null;
        // Reuses one child of the FacadeMgr object per sound type, named after the type, so a new
        // clip replaces whatever that type was playing. With usePool true nothing happens and null
        // is returned.
        if (!usePool)
        {
            Transform trans = MonoSingleton<FacadeMgr>.Instance.transform.Find(type.ToString());
            if (trans == null)
            {

                GameObject obj = new GameObject();
                obj.transform.SetParent(MonoSingleton<FacadeMgr>.Instance.transform);
                obj.name = type.ToString();

                // A brand-new object has no AudioSource, so the AddComponent branch is the one
                // that supplies it.
                audio = obj.GetComponent<AudioSource>();
                if(audio == null)
                {
                    audio = obj.AddComponent<AudioSource>();
                }
            }
            else
            {
                audio = trans.GetComponent<AudioSource>();
            }
            audio.outputAudioMixerGroup = GetMixerGroup(type);
            audio.volume = volume;
            audio.clip = ResourceMgr.LoadAudioClip(path);
            audio.Play();
        }
        return audio;
    }

    public static AudioSource Stop2DAudio(GameSoundType type)
    {
        AudioSource au = null;
        // Finds or creates the same per-type child that Create2DAudio uses.
        Transform trans = MonoSingleton<FacadeMgr>.Instance.transform.Find(type.ToString());
        if (trans == null)
        {
            GameObject obj = new GameObject();
            obj.transform.SetParent(MonoSingleton<FacadeMgr>.Instance.transform);
            obj.name = type.ToString();

            au = obj.GetComponent<AudioSource>();
            if (au == null)
            {
                au = obj.AddComponent<AudioSource>();
            }
        }
        else
        {
            au = trans.GetComponent<AudioSource>();
        }
        au.outputAudioMixerGroup = GetMixerGroup(type);
        // The source is returned at once; Stop runs only after the 0.5 s fade finishes.
        au.DOFade(0, .5f).OnComplete(() =>
        {
            au.Stop();
        });
        return au;
    }

}
