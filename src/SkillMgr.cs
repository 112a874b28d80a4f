/*
 * Plays one named group of a Timeline at a time on the attached PlayableDirector. Awake indexes
 * every root-level GroupTrack by name and mutes them all. PlayGroup then stops the director,
 * re-mutes the group played before, unmutes only the requested one and plays again, so only that
 * group's clips run.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Events;
using DG.Tweening;
using UniRx;
using SimpleSpeech;
using GarleDex.Utility;
using Sirenix.OdinInspector;
using UnityEngine.EventSystems;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityParticleSystem;

[RequireComponent(typeof(PlayableDirector))]
public class SkillMgr : MonoBehaviour
{
    public PlayableDirector pd;
    public TimelineAsset asset;
    public Dictionary<string, GroupTrack> tracks;
    public GroupTrack lastTrack;
    private void Awake()
    {
        pd = GetComponent<PlayableDirector>();
        asset = pd.playableAsset as TimelineAsset;
        tracks = new Dictionary<string, GroupTrack>();
        if (asset != null)
        {
            var ge = asset.GetRootTracks();

            foreach (TrackAsset track in ge)
            {
                if (track is GroupTrack)
                {
                    var groupT = track as GroupTrack;
                    // Track names become keys, so two root groups with the same name make
                    // Dictionary.Add throw here.
                    tracks.Add(track.name, groupT);
                    groupT.muted = true;
                }
            }
        }
        pd.Stop();
    }
    public void MuteAll()
    {
        foreach (var kv in tracks)
        {
            kv.Value.muted = true;
        }
    }
    private void SetGroup(string groupName)
    {

        if (lastTrack != null)
        {
            lastTrack.muted = true;
        }

        // An unknown name leaves every group muted, so the following Play runs with no group
        // active.
        if (tracks.ContainsKey(groupName))
        {
            lastTrack = tracks[groupName];
            lastTrack.muted = false;
        }
    }
    public void PlayGroup(string groupName)
    {
        // Stopping first tears down the running graph, so the following Play rebuilds it with the
        // new mute flags.
        pd.Stop();
        SetGroup(groupName);
        pd.Play();
    }
    /// <summary>
    /// 终止所有技能动作
    /// </summary>
    public void StopGroup()
    {
        pd.Stop();
    }
}
