/*
 * In play mode, applies the gameInfo hit effects when the playable starts: time scaling through mc
 * and a DOTween shake of the main camera, each only when its flag is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;

public class BattleCreatorPlayableBehaviour : PlayableBehaviour
{
    public 打击效果增强属性 gameInfo;

    public GameObject owner;
    public CharacterBattleCtrl mc;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        base.OnBehaviourPlay(playable, info);
        if (Application.isPlaying)
        {
            if (gameInfo.UseTimeSalcer)
            {
                mc.TimeScaling(gameInfo.scalerTime, gameInfo.scalerSpeed);
            }

            if (gameInfo.UseScreenShake)
            {
                Camera.main.DOShakePosition(gameInfo.shakeTime, gameInfo.shakePower);
            }
        }
    }
}
