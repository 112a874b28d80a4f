/*
 * Timeline behaviour that, when played at runtime, spawns each configured effect prefab relative
 * to the owner object. Each effect gets a BattleInfo naming the owner as its source. It is then
 * placed at a named child point or at the owner, either in world space or as a parented child.
 * After that it is rotated, optionally scaled, given a one-shot sound and scheduled for
 * destruction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class EffectCreatePlayableBehaviour : PlayableBehaviour
{
    public List<BattleEffectInfo> infos;
    public GameObject owner;
    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        base.OnBehaviourPlay(playable, info);
        if (Application.isPlaying == false) return;
        for (int i = 0; i < infos.Count; i++)
        {
            BattleEffectInfo bei = infos[i];
            var effect = ResourceMgr.CreateObj(bei.prefab);
            var bi = effect.AddComponent<BattleInfo>();
            bi.from = owner;
            bi.Layer = effect.layer;
            // The named point is looked up among the owner's descendants; showPosition is its
            // local offset, converted to world space when the effect is not parented.
            if (!string.IsNullOrEmpty(bei.showPoint))
            {
                if (!bei.isChild)
                    effect.transform.position = Utility.FindChild<Transform>(owner.transform, bei.showPoint).TransformPoint(bei.showPosition);
                else
                {
                    effect.transform.SetParent(Utility.FindChild<Transform>(owner.transform, bei.showPoint), false);
                    effect.transform.localPosition = bei.showPosition;
                }
            }
            else
            {
                if (!bei.isChild)
                {
                    effect.transform.position = owner.transform.TransformPoint(bei.showPosition);
                }
                else
                {
                    effect.transform.SetParent(owner.transform, false);
                    effect.transform.localPosition = bei.showPosition;
                }
            }
            // Rotation adds showEuler to the owner's local Euler angles, not to its world
            // rotation.
            effect.transform.rotation = Quaternion.Euler(owner.transform.localEulerAngles + bei.showEuler);
            // A zero scaler keeps the original scale, and a zero duration means the effect is not
            // destroyed here.
            if(bei.showScaler != 0)
                EffectMgr.ScalerAllParticleSystem(effect,bei.showScaler, true);
            if (bei.clip != null)
                AudioSource.PlayClipAtPoint(bei.clip, owner.transform.position);
            if (bei.duration != 0)
                GameObject.Destroy(effect, bei.duration);
        }
    }
}
