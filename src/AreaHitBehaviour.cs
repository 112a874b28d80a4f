/*
 * Deals area damage to characters inside its trigger, taking the caster and SkillAttack from a
 * ThrowHit found through this object. In Once mode each character is hit as it enters. In Loop
 * mode characters are collected while inside, and Update hits them every skipTime seconds until
 * time rounds have run. With no ThrowHit every handler returns at once.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class AreaHitBehaviour : MonoBehaviour
{
    public EffectType effectType;
    public LayerType layerType;
    public CharacterCtrlBase from;
    /// <summary>
    /// Characters already hit in Once mode, or collected for periodic hits in Loop mode. Loop mode
    /// entries are removed when they leave the trigger; all entries are removed in OnDestroy.
    /// </summary>
    public List<GameObject> targets = new List<GameObject>();
    public string hitEffectName;

    public float SkillAttack;

    // skipTime 伤害间隔、 time 伤害次数
    public float skipTime;
    public int time = 1;
    private ThrowHit hit;
    public float startTime;
    /// <summary>
    /// Periodic damage rounds dealt so far, compared against time.
    /// </summary>
    int count = 0;

    public void Awake()
    {
        // The whole object tree moves to the layer named after layerType. Both trigger handlers
        // then skip objects on that same layer.
        Utility.SetLayerWithChildren(gameObject,  LayerMask.NameToLayer(layerType.ToString()));
    }

    public void Start()
    {
        if (GetComponent<ThrowHit>())
        {
            hit = GetComponent<ThrowHit>();
            from = GetComponent<ThrowHit>().from;
        }

        if (GetComponentInParent<ThrowHit>())
        {
            hit = GetComponentInParent<ThrowHit>();
            from = hit.from;
        }

        if (hit == null)
        {
            return;
        }

        // Only SkillAttack is taken from the ThrowHit's skill data.
        SkillAttack = hit.skillData.SkillAttack;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (hit == null)
        {
            return;
        }

        if (other.gameObject.layer == LayerMask.NameToLayer(layerType.ToString()))
        {
            return;
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("item"))
        {
            return;
        }

        // In Once mode each object is hit a single time, on first entry, and only if it has a
        // Character component.
        if (effectType == EffectType.Once)
        {
            if (targets.Contains(other.gameObject))
            {
                return;
            }

            if (other.GetComponent<Character>() == null)
            {
                return;
            }

            targets.Add(other.gameObject);
            if (other.GetComponent<IHitAnalysis>()!=null)
            {
                other.GetComponent<IHitAnalysis>().BeHit("OtherEffect", SkillAttack, from, hitEffectName);
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (hit == null)
        {
            return;
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("item"))
        {
            return;
        }

        if (other.gameObject.layer == LayerMask.NameToLayer(layerType.ToString()))
        {
            return;
        }

        // Loop mode only registers the target here; Update deals the damage.
        if (effectType == EffectType.Loop)
        {
            if (targets.Contains(other.gameObject))
            {
                return;
            }

            if (other.GetComponent<Character>() == null)
            {
                return;
            }

            targets.Add(other.gameObject);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (effectType == EffectType.Loop)
        {
            targets.Remove(other.gameObject);
        }
    }

    public void Update()
    {
        if (hit == null)
        {
            return;
        }

        if (effectType == EffectType.Once)
        {
            return;
        }

        // After time rounds the area stops dealing damage. For example, time 3 with skipTime 0.5
        // gives three rounds, each more than 0.5 seconds after the one before.
        if (count == time)
        {
            return;
        }

        if (Time.time - startTime > skipTime)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                // Destroyed targets are skipped but stay in the list. The
                // GetComponent<Character>() call below depends on the trigger handlers adding only
                // objects that have one.
                if (targets[i] == null)
                {
                    continue;
                }

                if (targets[i].GetComponent<Character>().IsDead)
                {
                    continue;
                }

                // A missing caster, or a target on the caster's layer, takes no damage this round,
                // but the round still counts.
                if(from==null)
                {
                    continue;
                }
                
                if ( targets[i].gameObject.layer == from.gameObject.layer)
                {
                    continue;
                }

                if (targets[i].GetComponent<IHitAnalysis>()==null)
                {
                    continue;
                }

                Debug.Log(targets[i].gameObject.layer+"  "+from.gameObject.layer);
                SkillData skillData = new SkillData();
                skillData.SkillAttack = SkillAttack;
                Character skillCaster = from as Character;
                targets[i].GetComponent<IHitAnalysis>().BeHit("OtherEffect", SkillAttack, skillCaster, hitEffectName);
            }

            // The round is counted even if nobody was hit, and startTime moves to now so the next
            // round waits another skipTime.
            count++;
            startTime = Time.time;
        }
    }

    public void OnDestroy()
    {
        targets.Clear();
    }
}
