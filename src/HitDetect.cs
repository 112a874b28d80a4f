/*
 * Turns particle, trigger and collision contacts into hits. Each contact goes through BeHit, which
 * filters out invalid targets and may reflect the attack. It then sends the BattleInfo payload to
 * every IBeHit under the target and fires any follow-up sub-hit or chain effect. Start must run
 * first: it resolves the BattleInfo, shares it with the buff, sub-hit and chain components, and
 * schedules timed removal.
 */
using UnityEngine;


    public class HitDetect : MonoBehaviour
    {
        public BattleInfo bi;

        private void Start()
        {
            SetBattleInfo();
            containSubCreator = GetComponentInChildren<HitSubCreator>();
            repeatEffect = GetComponentInChildren<RepeatEffect>();
            if(cbe != null)
            {
                cbe.bi = bi;
            }
            if (containSubCreator)
            {
                containSubCreator.info = bi;
            }
            if (repeatEffect)
            {
                repeatEffect.info = bi;
            }
            // Both timers use untime. useDes removes only this component, so contacts stop
            // registering while the GameObject itself stays.
            if (useDes)
            {
                Destroy(this, untime);
            }
            if (DestoryColliderByTime)
            {
                Destroy(GetComponent<Collider>(), untime);
            }
        }
        /// <summary>
        /// Searches this object, then its parents, then its children including inactive ones, and
        /// keeps the first BattleInfo found. A value already assigned, as HitSubCreator does, is
        /// left untouched.
        /// </summary>
        public void SetBattleInfo()
        {
            if (bi == null)
            {
                bi = GetComponent<BattleInfo>();
            }
            if (bi == null)
            {
                bi = GetComponentInParent<BattleInfo>();
            }
            if (bi == null)
            {
                bi = GetComponentInChildren<BattleInfo>(true);
            }
        }
        /// <summary>
        /// OneShot lets only the first delivered hit through and then destroys the GameObject;
        /// onhit records that this hit happened.
        /// </summary>
        public bool OneShot;
        /// <summary>
        /// On its own, this removes the collider untime seconds after each hit. Combined with
        /// OneShot, it delays the object's destruction by two seconds instead.
        /// </summary>
        public bool OneShotNoDestroyInme;
        public float untime;
        public bool hitLayer;
        public bool DestoryColliderByTime;
        bool onhit;

        HitSubCreator containSubCreator;
        RepeatEffect repeatEffect;
        public bool useDes;
        public CreateBuffEffect cbe;

        private void OnParticleCollision(GameObject other)
        {
            BeHit(other);
        }
        private void OnTriggerEnter(Collider other)
        {
            BeHit(other.gameObject);
        }
        private void OnCollisionEnter(Collision collision)
        {
            BeHit(collision.gameObject);
        }
        public void BeHit(GameObject beHitObject)
        {
            // The target must have TargetObjCtrl and be alive, must not be this object, a
            // BattleInfo must resolve, and the hit object itself must carry IBeHit.
            var target = beHitObject.GetComponent<TargetObjCtrl>();
            if(target == null)
            {
                return;
            }
            if (target.isDead) {
                return;
            }
            if (beHitObject == gameObject)
            {
                return;
            }
            if (bi == null)
            {
                SetBattleInfo();
                if (bi == null)
                {
                    return;
                }
            }
            if (hitLayer && bi.Layer == beHitObject.layer)
            {
                return;
            }
            if (beHitObject.GetComponent<IBeHit>() == null)
            {
                return;
            }
            if (OneShot)
            {
                if (onhit)
                {
                    return;
                }
            }
            else if (OneShotNoDestroyInme)
            {
                Destroy(GetComponent<Collider>(), untime);
            }
            if (bi?.SkillGroupConfig?.reflection == Reflection.CanReflection)
            {//反弹招式
                // A reflected attack counts as handled: the target takes no hit, and no sub-hit or
                // chain effect fires.
                if (BeHitRefltion(beHitObject, gameObject))
                {
                    return;
                }
            }
            // Handlers are gathered from the whole target hierarchy, so sub-hits and chain effects
            // fire once per handler rather than once per target.
            IBeHit[] behit = beHitObject.GetComponentsInChildren<IBeHit>();
            if (behit.Length > 0)
            {
                if (OneShot)
                {
                    onhit = true;
                }

                for (int i = 0; i < behit.Length; i++)
                {
                    // An empty gc returns from the whole method, so nothing is delivered and a
                    // OneShot object is not destroyed.
                    if (string.IsNullOrEmpty(bi.gc))
                    {
                        return;
                    }
                    behit[i].BeHit(new object[] { bi.from, bi.gc, bi.buffindex, bi });
                    if (containSubCreator)
                    {
                        containSubCreator.CreateSubHit();
                    }
                    if (repeatEffect)
                    {
                        repeatEffect.OpenRepeatArea(beHitObject.transform);
                    }
               
                }

                if (OneShot)
                {
                    if (OneShotNoDestroyInme)
                    {
                        Destroy(gameObject, 2);
                    }
                    else
                    {
                    Destroy(gameObject);
                    }
                }

            }
        }

        /// <summary>
        /// Reflects only when the target's CharacterBattleCtrl has isReflection set and the
        /// attacking object's root holds no CharacterBattleCtrl. Attacks attached to a character
        /// are therefore never reflected, while detached ones are sent to ReflectionAttack by their
        /// root. The effect appears half a unit ahead of the reflector and one unit up.
        /// </summary>
        public static bool BeHitRefltion(GameObject beHitObject, GameObject fly)
        {
            CharacterBattleCtrl beHitCCtr = beHitObject.GetComponentInChildren<CharacterBattleCtrl>();
            if (beHitCCtr && beHitCCtr.isReflection)
            {
                if (fly.transform.root.gameObject.GetComponentInChildren<CharacterBattleCtrl>())
                {
                    return false;
                }
                beHitCCtr.ReflectionAttack(fly.transform.root.gameObject);
                EffectMgr.CreateEffectDirection("Effects/" + MessageEnum.弹反反射效果, beHitCCtr.transform.position + beHitCCtr.transform.forward * 0.5f+Vector3.up, 2f);
                return true;
            }
            return false;
        }
}
