/*
 * Spawns visual effects for battle. Static helpers create an effect from a path, at a point or
 * under a transform, and destroy it after a duration. One pooled variant instead returns the
 * effect to its pool on a UniRx timer. The instance listens for SwampEffect messages and places
 * the given prefab using a SkillConfig, timing its removal either from the config or from the
 * longest particle system it contains. ScalerAllParticleSystem is also called by the timeline
 * effect behaviour.
 */
using UniRx;
using UnityEngine;

public class EffectMgr : MonoManagerBase
{
    public override void Initialize()
    {
        base.Initialize();
        FacadeMgr.AddMessage(Commands.SwampEffect, this, OnEffectCreate);
    }

    /// <summary>
    /// Adds the same subscription that Initialize adds.
    /// </summary>
    public void RegisterMessage()
    {
        FacadeMgr.AddMessage(Commands.SwampEffect, this, OnEffectCreate);
    }

    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.SwampEffect, this);
    }

    public static GameObject CreateEffectWithParentByPath(string effectPath, CharacterBattleCtrl target,
        Vector3 localPos, float duration = 2)
    {
        var pool = PoolManager.CreateObjectByPool(effectPath, null);
        var effect = pool.GetObject();
        effect.transform.position = target.transform.position + localPos;
        // AddTo ties the timer subscription to the effect, so if the effect is destroyed first,
        // the release is cancelled.
        Observable.Timer(System.TimeSpan.FromSeconds(duration)).Subscribe(x =>
        {
            pool.ReleaseObject(effect);
        }).AddTo(effect);
        return effect;
    }

    public GameObject CreateEffectWithParent(string effectPath, CharacterBattleCtrl target, Vector3 localPos,
        float duration = 2)
    {
        var effect = ResourceMgr.CreateObj(effectPath, target.transform);
        effect.transform.localPosition = localPos;
        GameObject.Destroy(effect, duration);
        return effect;
    }

    public static GameObject CreateEffectDirection(string effectPath, Vector3 pos, float duration = 2)
    {
        var effect = ResourceMgr.CreateObj(effectPath, pos);
        GameObject.Destroy(effect, duration);
        return effect;
    }

    public static GameObject CreateEffectDirectionIsChild(string effectPath, Vector3 localPos,
        Transform target = null, float duration = 2, bool worldStay = false)
    {
        GameObject effect = ResourceMgr.CreateObj(effectPath, target, worldStay);
        effect.transform.localPosition = localPos;
        GameObject.Destroy(effect, duration);
        return effect;
    }

    /// <summary>
    /// Expects parms to hold the source object, the target object, the effect prefab and the
    /// SkillConfig, in that order.
    /// </summary>
    void OnEffectCreate(object[] parms)
    {
        GameObject objfrom = parms[0] as GameObject;
        GameObject objTarget = parms[1] as GameObject;
        GameObject effecFab = parms[2] as GameObject;
        SkillConfig sce = parms[3] as SkillConfig;
        GameObject effectobj;
        // Without followPos, the effect is either parented to the target and placed at the capsule
        // center plus localPos, or spawned in world space at a bound point between source and
        // target, offset by localPos.
        if (string.IsNullOrEmpty(sce.followPos))
        {
            var capsule = objTarget.GetComponent<CapsuleCollider>();
            effectobj = sce.IsChild == true ? ResourceMgr.CreateObj(effecFab, objTarget.transform, worldPositionStays: true) : ResourceMgr.CreateObj(effecFab, (Utility.GetBoundByTarget(objfrom.transform, objTarget.transform, 0.6f) + sce.localPos));
            if (sce.IsChild == true) effectobj.transform.localPosition = capsule != null ? capsule.center + sce.localPos : sce.localPos;
            effectobj.GetComponentInChildren<ParticleSystem>().Play();
            if (sce.useEffectTime)
            {
                GameObject.Destroy(effectobj, sce.totalTime);
            }
            else
            {
                var time = ParticleSystemLength(effectobj.transform);
                // -1 marks a looping system, which gets a fixed lifetime of 2 seconds.
                GameObject.Destroy(effectobj, time == -1 ? 2 : time);
            }
        }
        else
        {
            // Falls back to the target itself when no child with that name is found.
            Transform trans = Utility.FindChild<Transform>(objTarget.transform, sce.followPos);
            if (effecFab == null) return;
            effectobj = ResourceMgr.CreateObj(effecFab, trans != null ? trans : objTarget.transform, worldPositionStays: true);
            effectobj.transform.localPosition = sce.localPos;
            if (sce.useEffectTime)
            {
                GameObject.Destroy(effectobj, sce.totalTime);
            }
            else
            {
                var time = ParticleSystemLength(effectobj.transform);
                GameObject.Destroy(effectobj, time == -1 ? 2 : time);
            }
           
        }
    }

    /// <summary>
    /// Returns the longest time any emitting system needs to finish, or -1 as soon as one emitting
    /// system loops. Systems with emission turned off are skipped. With an emission rate of zero, a
    /// system lasts delay plus lifetime; otherwise it lasts delay plus the larger of duration and
    /// lifetime. For example, delay 0.5, duration 1 and lifetime 2 give 2.5.
    /// </summary>
    public static float ParticleSystemLength(Transform transform)
    {
        ParticleSystem[] childrenPS = transform.GetComponentsInChildren<ParticleSystem>();
        float totalTime = 0;
        foreach (var particle in childrenPS)
        {
            if (particle.enableEmission == false) continue;
            if (particle.loop == true)
            {
                return -1;
            }
            float temp = 0;
            if (particle.emissionRate <= 0)
            {
                temp = particle.startDelay + particle.startLifetime;
            }
            else temp = particle.startDelay + Mathf.Max(particle.duration, particle.startLifetime);
            if (temp > totalTime)
            {
                totalTime = temp;
            }
        }
        return totalTime;
    }

    /// <summary>
    /// Scales every particle system under the object, and optionally moves each one's local
    /// position by the same factor.
    /// </summary>
    public static void ScalerAllParticleSystem(GameObject effectobj, float scale, bool scaleTransformLocalPosition = false)
    {
        var ps = effectobj.GetComponentsInChildren<ParticleSystem>();
        foreach (var particle in ps)
        {
            particle.Scaler(scale, scaleTransformLocalPosition);
        }
    }
}
