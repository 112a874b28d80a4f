/*
 * Runs the sound-sequence trap. Each PhotonSound message plays the clip it carries and appends the
 * clip's name to sound. When sound contains the target string Orignal, every trap in trap is
 * triggered. Update empties sound after daly seconds with no new sound. SoundPlay plays the target
 * sequence as a hint, looking up the clip for each character of Orignal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PhotnSoundInfo
{
    public char key;
    public AudioClip sound;
}

public class PlaySoundPhotonMgr : MonoBehaviour
{
    public float daly = 10f;
    public AudioSource AudioSource;
    public string sound;
    public float acc;
    public string Orignal;
    private Dictionary<char, AudioClip> _audioClips = new Dictionary<char, AudioClip>();
    public TrapCtrlBase[] trap;

    public PhotnSoundInfo[] PhotnSoundInfos;

    Coroutine co;

    void Awake()
    {
        FacadeMgr.AddMessage(Commands.PhotonSound, this, OnSound);
        FacadeMgr.AddMessage(Commands.SoundPlay, this, SoundPlay);
        foreach (var sounds in PhotnSoundInfos)
        {
            // Dictionary.Add throws if two entries share the same key, so each key character must
            // appear only once in PhotnSoundInfos.
            _audioClips.Add(sounds.key, sounds.sound);
        }
    }

    IEnumerator PlayAudioSequentiallyCoroutine(AudioClip[] audioClips)
    {
        foreach (AudioClip clip in audioClips)
        {
            AudioSource.clip = clip;
            AudioSource.Play();
            // Each clip is waited out for its full length before the next one starts, so the clips
            // play one after another without overlapping.
            yield return new WaitForSeconds(clip.length);
        }

        Debug.Log("All audio clips played sequentially.");
    }

    void SoundPlay(params object[] parms)
    {
        AudioSource.Stop();
        AudioClip[] clips = new AudioClip[Orignal.Length];
        for (var j = 0; j < Orignal.Length; j++)
        {
          var c = Orignal[j];
            // Every character in Orignal must have a matching key, or the lookup throws before
            // anything plays.
            clips[j] = _audioClips[c];
        }

        if (co != null)
        {
            // A hint already playing is stopped, so pressing again restarts the sequence from the
            // first clip.
            StopCoroutine(co);
        }

        co = StartCoroutine(PlayAudioSequentiallyCoroutine(clips));
    }

    void OnSound(params object[] parms)
    {
        var ac = parms[0] as AudioClip;
        AudioSource.Stop();
        AudioSource.clip = ac;
        AudioSource.Play();
        // Matching compares clip names with Orignal. If Orignal is "ABC" and clips named "A", "B"
        // and "C" arrive in that order, sound becomes "ABC". Notes played before them do not
        // matter, because "XABC" also contains "ABC".
        sound += ac.name;
        // Resetting acc here means the clear timer counts from the last sound, not from the first
        // one.
        acc = 0f;
        if (sound.Contains(Orignal))
        {
            Debug.LogError("完成");
            sound = "";
            foreach (var ctrl in trap)
            {
                ctrl.Trigger();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        acc += Time.deltaTime;
        //10S清理一次
        if (acc >= daly)
        {
            sound = "";
            acc = 0f;
        }
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.PhotonSound, this);
        FacadeMgr.RemoveMessage(Commands.SoundPlay, this);
    }
}
