/*
 * Plays configured sounds at set points of an animator state. Entry clears each SoundConfig's
 * isPlayed flag. Each update plays any unplayed sound whose time normalizedTime has reached, so
 * every sound plays once per entry. CreateAudios picks the clip, the emitter transform, a volume
 * factor and a type based on the animator's owner, and can attach a volume curve.
 */
using System;
using UnityEngine;
using static GameTypes;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Per-sound settings; isPlayed is runtime state that SoundSwaper resets and sets.
/// </summary>
[Serializable]
public class SoundConfig
{
    public bool nearAudioLisener;
    public bool isChild;
    public string soundPath;
    public int num;
    public bool isPlayed;
    public float time;
    public float pitch = 1;

    public float volumeFactor = 1;
    public bool useCurve;
    public AnimationCurve curveFactor;
}

public class SoundSwaper : StateMachineBehaviour
{
    private CharacterBattleCtrl cbc;
    public SoundConfig[] sounds;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cbc = animator.GetComponent<CharacterBattleCtrl>();
        base.OnStateEnter(animator, stateInfo, layerIndex);
        if (sounds != null)
        {

            float normalizedTime = stateInfo.normalizedTime;
            for (int i = 0; i < sounds.Length; i++)
            {
                sounds[i].isPlayed = false;
            }
        }

    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        if (sounds != null)
        {
            float normalizedTime = stateInfo.normalizedTime;
            for (int i = 0; i < sounds.Length; i++)
            {
                var s = sounds[i];
                if (s.isPlayed == false
                 && normalizedTime >= s.time
                   )
                {
                    s.isPlayed = true;
                    CreateAudios(s, animator);
                }
            }
        }
    }

    void CreateAudios(SoundConfig s, Animator ani)
    {
        string target;
        if (s.num != 0)
        {
            // With num 3 the path gets the suffix 1, 2 or 3, because the int upper bound of
            // Random.Range is exclusive.
            target = s.soundPath + Random.Range(1, s.num + 1);
        }
        else
        {
            target = s.soundPath;
        }
        var transT = s.nearAudioLisener ? SimBattle.AudioListener().transform : ani.transform;

        // Type 128 applies to animators without a character and to ordinary units. Controlled
        // characters use 1 and bosses use 2.
        int type = 128;

        float factor = s.volumeFactor;

        if (cbc != null)
        {
            // Factors stack: a ranged ordinary unit with volumeFactor 1 plays at 0.36, and a
            // ranged controlled one plays at 0.6.
            if (cbc.info.job == JobType.远程)
            {
                factor *= 0.6f;
            }

            if (cbc.isCtrl.Value)
            {
                type = 1;
            }
            else if (cbc.isBoss)
            {
                type = 2;
            }
            else
            {
                factor *= 0.6f;
            }
        }

        AudioSource source = SoundManager.PlayEffect(target, s.isChild, transT,
            s.pitch, factor,is3D:true, isLoop:false,type);
        // If nothing played, the call is retried with a random suffix even when num is 0;
        // Random.Range(1, 1) then yields 1.
        if (source == null)
        {
            source = SoundManager.PlayEffect(s.soundPath + Random.Range(1, s.num + 1),
                s.isChild, transT, s.pitch, factor,is3D:true, isLoop:false,type);
        }

        // The curve controller receives the raw volumeFactor, not the scaled factor.
        if (s.useCurve && source != null)
        {
            var controller= source.gameObject.AddComponent<AudiosController>();
            controller.SetValue(source, s.volumeFactor, s.curveFactor);
        }
    }
}
