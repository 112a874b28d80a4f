/*
 * Timeline asset that, for each playable it creates, builds an EffectCreatePlayableBehaviour and
 * hands it this asset's effect list and the graph's owner object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;


public class 特效生成器 : PlayableAsset
{
    [HideInInspector] public List<BattleEffectInfo> infos;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        // 对时间轴上的 Clip 物体进行初始化
        var playable = ScriptPlayable<EffectCreatePlayableBehaviour>.Create(graph);
        var b = playable.GetBehaviour();
        // The list reference is shared, not copied, so edits to infos show up in every behaviour
        // made from this asset.
        b.infos = this.infos;
        b.owner = owner;

        return playable;
    }
}
