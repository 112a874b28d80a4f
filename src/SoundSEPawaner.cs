/*
 * Plays short 2D clips at set points of an animator state. Each SoundSwapConfig gives a clip and a
 * normalized time, and isPlay marks it as already played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//生成声音的动作状态机
[Serializable]
public class SoundSwapConfig
{
    public AudioClip clip;
    public float time;
    public bool isPlay;
    //收否在动作片段里面顺序播放
    public bool useLoop;
}
public class SoundSESpwaner : StateMachineBehaviour
{
    public List<SoundSwapConfig> sounds;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        if (sounds != null)
        {
            // Entry clears every flag so each clip can play again on a new visit.
            foreach (var sound in sounds)
            {
                sound.isPlay = false;
            }
        }
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        if (sounds != null)
        {
            for (int i = 0; i < sounds.Count; i++)
            {
                var sound = sounds[i];
                float t = sound.useLoop ? stateInfo.normalizedTime % 1f : stateInfo.normalizedTime;
                // A clip plays on the first update where normalizedTime reaches its time; with
                // time 0.3 it plays once playback is 30% through.
                if (!sound.isPlay && t >= sound.time)
                {
                    //2D的短促音频
                    SoundManager.PlayEffect(sound.clip);
                    sound.isPlay = true;
                }

                if (t <= sound.time && sound.useLoop)
                {
                    sound.isPlay = false;
                }
            }
        }
    }
}
