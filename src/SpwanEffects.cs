/*
 * Plays a list of timed effects and sounds during an animator state. Each BattleEffectInfo fires
 * at most once per entry, on the first update whose normalizedTime reaches its time. The spawned
 * object gets a BattleInfo naming the character, its layer, skill group and buff index, and is
 * then placed relative to the character or a named child, scaled and given a lifetime. Because
 * normalizedTime keeps growing across loops, a looping state fires nothing again until it is
 * re-entered.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 生成特效状态机 由Resources生成，仅在Play下适用,
/// 造成时间会有不准的可能，卡单帧可以忽略
/// </summary>
public class SpwanEffects : StateMachineBehaviour
{

    public List<BattleEffectInfo> infos;
    /// <summary>
    /// One flag per info, reallocated on each entry so the whole list can fire again; its size
    /// follows infos.Count at entry time.
    /// </summary>
    bool[] played;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        played = new bool[infos.Count];
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
        if (Application.isPlaying)
        {
            var character = animator.gameObject;
            for (int i = 0; i < infos.Count; i++)
            {
                var info = infos[i];
                if (stateInfo.normalizedTime >= info.time && !played[i])
                {
                    // Entries marked nouse never set their played flag, so they are re-checked
                    // every frame and never do anything.
                    if (!info.nouse)
                    {
                        if (info.prefab != null)
                        {
                            var obj = ResourceMgr.CreateObj(info.prefab);

                            var particle = obj.GetComponentInChildren<ParticleSystem>();
                            if (particle)
                            {
                                particle.Play();
                            }
                            var battleInfo = obj.AddComponent<BattleInfo>();
                            battleInfo.from = animator.gameObject;
                            battleInfo.Layer = animator.gameObject.layer;
                            battleInfo.gc = info.skillGroupId;
                            battleInfo.buffindex = info.buffIndex;
                            var pm = obj.GetComponent<ProjectileMover>();
                            if (pm)
                            {
                                pm.delay = info.delay;
                            }
                            // A named showPoint that cannot be found falls back to the character
                            // root. Without isChild the offset is turned into a world position
                            // once, so the effect stays where it spawned; with isChild it is
                            // parented and follows.
                            if (!string.IsNullOrEmpty(info.showPoint))
                            {
                                var showPoint = Utility.FindChild<Transform>(character.transform, info.showPoint);
                                if (showPoint == null)
                                {
                                    showPoint = character.transform;
                                }
                                if (!info.isChild)
                                {
                                    obj.transform.position = showPoint.TransformPoint(info.showPosition);
                                }
                                else
                                {
                                    obj.transform.SetParent(showPoint, info.wordStay);
                                    obj.transform.localPosition = info.showPosition;
                                }
                            }
                            else
                            {
                                if (!info.isChild)
                                {
                                    obj.transform.position = character.transform.TransformPoint(info.showPosition);
                                }
                                else
                                {
                                    obj.transform.SetParent(character.transform, info.wordStay);
                                    obj.transform.localPosition = info.showPosition;
                                }
                            }
                            // World rotation starts from the character's local Euler angles plus
                            // showEuler, e.g. yaw 90 plus showEuler (0,30,0) gives yaw 120;
                            // RestPos then overrides the local angle and position.
                            obj.transform.rotation = Quaternion.Euler(character.transform.localEulerAngles + info.showEuler);
                            if (info.RestPos)
                            {
                                obj.transform.localEulerAngles = info.restAngle;
                                obj.transform.localPosition = info.resetPos;
                            }

                            if (info.localScalerFlag)
                            {
                                obj.transform.localScale = info.localScaler;
                            }
                            if (info.showScaler != 0)
                            {
                                EffectMgr.ScalerAllParticleSystem(obj, info.showScaler, false);
                            }
                            // Only a positive duration goes straight to Destroy,
                            // so the automatic branch runs when duration is zero or negative.
                            if (info.duration > 0)
                            {
                                GameObject.Destroy(obj, info.duration);
                            }
                            else if (info.duration <= 0 && !info.noDestory)
                            {
                                // The lifetime comes from the prefab's particle length; under 2
                                // seconds it becomes SpwanDetectedEffect's createDestoryTime plus
                                // 7 if that component exists, else 2, e.g. length 1.5 with
                                // createDestoryTime 3 gives 10. The result is written into
                                // info.duration.
                                info.duration = EffectMgr.ParticleSystemLength(info.prefab.transform);
                                if (info.duration < 2)
                                {
                                    var spwan = info.prefab.GetComponent<SpwanDetectedEffect>();
                                    if (spwan)
                                    {
                                        info.duration = spwan.createDestoryTime + 7f;
                                    }
                                    else
                                    {
                                        info.duration = 2;
                                    }
                                }

                                GameObject.Destroy(obj, info.duration);
                            }
                        }
                        if (info.clip != null)
                        {
                            var sound = SoundManager.CreateSound(info.clip,
                            info.soundVolume, info.soundpitch
                            , 0.1f, info.audioNearListener, false, GameSoundType.SE);
                            // Near-listener sounds are parented to the character at its origin so
                            // they move with it; others are placed once at its current position.
                            if (info.audioNearListener)
                            {
                                sound.transform.SetParent(animator.transform);
                                sound.transform.localPosition = Vector3.zero;
                            }
                            else
                            {
                                sound.transform.position = animator.transform.position;
                            }
                        }
                        // Set after both effect and sound, so an info with neither prefab nor clip
                        // still counts as played.
                        played[i] = true;
                    }
                }
            }
        }
    }
}
