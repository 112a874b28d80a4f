/*
 * Timeline asset that builds a playable wrapping a DialogPlayableComponent behaviour and returns
 * it without setting any of its fields.
 */
using UnityEngine;
using UnityEngine.Playables;

public class DialogPlayable : PlayableAsset
{
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<DialogPlayableComponent>.Create(graph);
        var bevaivor = playable.GetBehaviour();
        return playable;
    }
}
