/*
 * Timeline asset that creates a ShakePlayableComponent playable and hands it this asset's
 * ShakeScreenConfig as gameInfo.
 */
using PigeonLibWrapLua;
using UnityEngine;
using UnityEngine.Playables;
using Wraps;

public class ShakeScreenPlayable : PlayableAsset
{
    public ShakeScreenConfig info;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<ShakePlayableComponent>.Create(graph);
        playable.GetBehaviour().gameInfo = info;
        return playable;
    }
}
