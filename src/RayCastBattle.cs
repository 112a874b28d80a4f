/*
 * Timeline asset that creates an AttackPlayableBehaviour and passes it this asset's BattleRayInfo
 * and the graph owner.
 */
using UnityEngine;
using UnityEngine.Playables;

public class RayCastBattle : PlayableAsset
{
    public BattleRayInfo data;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<AttackPlayableBehaviour>.Create(graph);
        AttackPlayableBehaviour b = playable.GetBehaviour();
        b.data = data;
        b.owner = owner;
        return playable;
    }
}
