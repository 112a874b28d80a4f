/*
 * Timeline behaviour holding an integer message; on play it runs the base handler and returns
 * early outside play mode.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class DialogPlayableComponent : PlayableBehaviour
{
    public int message;
    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        base.OnBehaviourPlay(playable, info);
        if (Application.isPlaying == false) return;
    }
}
