/*
 * Timeline asset whose playable is a ScriptPlayable of BattleCreatorPlayableBehaviour; when the
 * graph is built, the behaviour receives this asset's info, the owner object and the owner's
 * CharacterBattleCtrl.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using GameTypes = GarleDex.Plugins.Timeline.GameTypes;
using Newtonsoft.Json;
using UniRx;
using UniRx.Triggers;
using GarleDex.Utility;
using LuaInterface;
using UnityEngine.Events;

public class 打击效果增强器:PlayableAsset
{
    public 打击效果增强属性 info;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        ScriptPlayable <BattleCreatorPlayableBehaviour> playable = ScriptPlayable <BattleCreatorPlayableBehaviour>.Create (graph);
        BattleCreatorPlayableBehaviour b = playable.GetBehaviour();
        b.gameInfo = info;
        b.owner = owner;
        b.mc = owner.GetComponent<CharacterBattleCtrl>();
        return playable;
    }
}
