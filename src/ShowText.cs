/*
 * Timeline clip asset: CreatePlayable passes the asset's data field to a new ShowText behaviour,
 * which sends that data's content to TTSMgr.CombineTTS each time the clip starts playing.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class 语音合成功能 : PlayableAsset
{
    public 文本信息 data;



    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        var playable = ScriptPlayable<ShowText>.Create(graph);
        playable.GetBehaviour().data = data;
        return playable;
    }
}

public class ShowText : PlayableBehaviour
{
    public 文本信息 data;
    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        TTSMgr.CombineTTS(data.content);
    }

}
