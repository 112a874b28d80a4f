/*
 * Plays delayed sounds on every AudioSource under this object and pauses them with the game. Start
 * registers the pause and resume handlers and pairs each source with an AudioCtrlData entry. It
 * scales each source's volume and routes it to the SE mixer group. It then starts one coroutine
 * per source that waits, loads a clip and plays it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Per-source settings: a resource path prefix, a delay in seconds, how many numbered clip variants
/// exist and a volume multiplier.
/// </summary>
[Serializable]
public class AudioCtrlData {
    public string soundPath;
    public float delay;
    public int num=1;
    public float volume=1;
}
public class AudioSourcePro : MonoBehaviour
{
    public AudioCtrlData[] data;
    AudioSource[] ass;
    void Start()
    {
        FacadeMgr.AddMessage(Commands.OnEnterPause,this,OnPause);
        FacadeMgr.AddMessage(Commands.OnExitPause, this, OnResume);
        ass = GetComponentsInChildren<AudioSource>();
        try
        {
            if (data == null)
            {
                return;
            }
            if (data.Length == 0)
            {
                return;
            }
            for (int i = 0; i < ass.Length; i++)
            {
                AudioSource source = ass[i];
                AudioCtrlData ads=null;
                // Sources beyond the data array reuse its last entry: with four sources and two
                // entries, sources 2 and 3 both use data[1].
                if (i >= data.Length)
                {
                    ads = data[data.Length - 1];
                }
                else
                {
                    ads = data[i];
                }
                //设置为不自动播放
                source.playOnAwake = false;
                //设置音量
                source.volume = source.volume * ads.volume;
                // Volume is multiplied, not replaced: a source at 0.8 with entry volume 0.5 plays
                // at 0.4.
                source.outputAudioMixerGroup = SoundManager.GetMixerGroup(GameSoundType.SE);
                //匹配时间和id
                StartCoroutine(waitDo(ads, source));
            }
        }
        catch (Exception e)
        {
            
            Debug.LogError(gameObject.name + ass.Length +" "+    data.Length +" "+ e);
        }
    }

    private void OnDestroy()
    {
        // Undoes the two registrations made in Start, both keyed by this component.
        FacadeMgr.RemoveMessage(Commands.OnEnterPause,this);
        FacadeMgr.RemoveMessage(Commands.OnExitPause, this);
    }
    /// <summary>
    /// 暂停
    /// </summary>
    /// <param name="parms"></param>
    void OnPause(params object[] parms)
    {
        // Sources destroyed since Start are skipped by the null check.
        foreach (var item in ass)
        {
           if(item!=null)
            item.Pause();
        }
    }
    /// <summary>
    /// 恢复
    /// </summary>
    /// <param name="parms"></param>
    void OnResume(params object[] parms)
    {
        foreach (var item in ass)
        {
            if (item != null)
                item.UnPause();
        }
    }
    /// <summary>
    /// 每一个声源等待到相应的延时播放
    /// </summary>
    /// <param name="acd"></param>
    /// <param name="ass"></param>
    /// <returns></returns>
    IEnumerator waitDo(AudioCtrlData acd,AudioSource ass) {
        yield return new WaitForSeconds(acd.delay);
        // A num of 1 always uses suffix 1. Otherwise the integer Random.Range excludes its upper
        // bound, so it is given num + 1 and a num of 3 picks suffix 1, 2 or 3.
        string path = acd.soundPath + (acd.num == 1 ? 1 : UnityEngine.Random.Range(1, acd.num + 1));
        Debug.Log(path);
        ass.clip = ResourceMgr.Load<AudioClip>(path);
        ass.Play();
    }
}
