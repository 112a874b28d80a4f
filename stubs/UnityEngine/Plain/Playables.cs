// Stand-in for UnityEngine.Playables and UnityEngine.Timeline. Holds only what src calls. Plain: timelines are
// editor assets and nothing here evaluates them. A ScriptPlayable really creates and holds its behaviour; a
// PlayableDirector keeps its asset and whether it is playing; a timeline keeps its tracks and their mute flags.
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Playables
{
    public interface IPlayableBehaviour { }

    public struct FrameData
    {
    }

    public struct PlayableGraph
    {
    }

    public struct Playable
    {
        internal object m_Behaviour;
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        T m_Behaviour;

        public static ScriptPlayable<T> Create(PlayableGraph graph) => new ScriptPlayable<T> { m_Behaviour = new T() };
        public T GetBehaviour() => m_Behaviour;
        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable { m_Behaviour = playable.m_Behaviour };
    }

    public abstract class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public class PlayableDirector : Behaviour
    {
        internal bool m_Playing;
        public PlayableAsset playableAsset { get; set; }
        public void Play() => m_Playing = true;
        public void Stop() => m_Playing = false;
    }
}

namespace UnityEngine.Timeline
{
    public abstract class TrackAsset : PlayableAsset
    {
        public bool muted { get; set; }
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => default;
    }

    public class GroupTrack : TrackAsset
    {
    }

    public class TimelineAsset : PlayableAsset
    {
        internal readonly List<TrackAsset> m_Tracks = new List<TrackAsset>();
        public IEnumerable<TrackAsset> GetRootTracks() => m_Tracks.ToArray();
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => default;
    }
}
