/*
 * Spawns each configured skill effect once per state entry, when the state's normalized time
 * passes that effect's time. Each effect gets a BattleInfo linking it to the animated object, its
 * layer, skill group and buff index. It is then placed at a named child or at the actor with an
 * offset, optionally parented, rotated, scaled and given a sound. Finally it is destroyed after a
 * set or measured duration.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test2 : StateMachineBehaviour
{

    public List<BattleEffectInfo> infos;
    bool[] played;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Reset on every entry, so each effect fires at most once per entry of the state.
        played = new bool[infos.Count];
    }
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Skipped outside play mode, so previewing the animation in the editor spawns nothing.
        if (!Application.isPlaying)
        {
            return;
        }
        GameObject actor = animator.gameObject;
        for (int i = 0; i < infos.Count; i++)
        {
            // normalizedTime counts loops, e.g. 1.3 is 30% into the second loop. A time of 0.5
            // therefore fires in the first loop and not again until the state is entered anew.
            if (stateInfo.normalizedTime >= infos[i].time && !played[i])
            {
                var item = infos[i];
                var effect = ResourceMgr.CreateObj(item.prefab);
                var info = effect.AddComponent<BattleInfo>();
                info.from = animator.gameObject;
                info.Layer = animator.gameObject.layer;
                
                info.gc = item.skillGroupId;
                info.buffindex = item.buffIndex;
                var p = effect.GetComponent<ProjectileMover>();
                if (p)
                {
                    p.delay = item.delay;
                }


              


                if (!string.IsNullOrEmpty(item.showPoint))
                {
                    
                    // Without isChild, the effect is placed once at the offset in the point's
                    // local space and then stays put in world space; with isChild, it follows the
                    // point.
                    if (!item.isChild)
                    {
                        effect.transform.position = Utility.FindChild<Transform>(actor.transform, item.showPoint).TransformPoint(item.showPosition);
                    }
                    else
                    {
                        
                        effect.transform.SetParent(Utility.FindChild<Transform>(actor.transform, item.showPoint),false);
                        effect.transform.localPosition = item.showPosition;
                    }
                }else
                {
                    if (!item.isChild)
                    {
                        effect.transform.position = actor.transform.TransformPoint(item.showPosition);
                    }
                    else
                    {
                        effect.transform.SetParent(actor.transform,false);
                        effect.transform.localPosition = item.showPosition;
                    }
                    
                }
                
                // Rotation is set in world space from the actor's local Euler angles plus
                // showEuler, after any parenting.
                effect.transform.rotation = Quaternion.Euler(actor.transform.localEulerAngles+item.showEuler);
                // A showScaler of zero leaves the particle scale unchanged.
                if (item.showScaler!=0)
                {
                    EffectMgr.ScalerAllParticleSystem(effect,item.showScaler);
                }
                if(item.clip!=null)
                    AudioSource.PlayClipAtPoint(item.clip, item.audioNearListener ?
                        Camera.main.transform.position : actor.transform.position);
                // A positive duration is used directly. Zero or less is replaced by the prefab's particle
                // length, raised to at least 2 seconds, e.g. 1.2 becomes 2.
                if (item.duration > 0)
                {
                    Destroy(effect, item.duration);
                }
                else
                {
                    if (item.duration <= 0)
                    {
                        item.duration = EffectMgr.ParticleSystemLength(item.prefab.transform);
                        if (item.duration < 2)
                        {
                            item.duration = 2;
                        }
                        Destroy(effect, item.duration);
                    }
                }
                played[i] = true;
            }
        }
    }
}
