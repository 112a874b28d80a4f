/*
 * When the playable starts in play mode, shakes the main camera with DOTween for
 * gameInfo.shakeTime at gameInfo.shakePower.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;

public class ShakePlayableComponent : PlayableBehaviour
{
    public ShakeScreenConfig gameInfo;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        base.OnBehaviourPlay(playable, info);
        if (Application.isPlaying)
        {
            Camera.main.DOShakePosition(gameInfo.shakeTime, gameInfo.shakePower);
        }
    }
}
