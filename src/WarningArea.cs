/*
 * Component that holds an EffectBoundType and nests DangerPoints, a wrapper whose equality and
 * hash depend only on its collider.
 */
using UnityEngine;

/// <summary>
/// 警告区域
/// </summary>
public class WarningArea : MonoBehaviour
{
    public EffectBoundType EffectBoundType;
    public class DangerPoints 
    {
        public Collider co;

        /// <summary>
        /// Equality requires the same runtime type and the same collider under Unity's == operator,
        /// so two wrappers around one collider match as set or dictionary keys.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            DangerPoints item = (DangerPoints)obj;

            return co == item.co;
        }

        public override int GetHashCode()
        {
            // A null co throws here, so a wrapper used as a key needs its collider assigned.
            return co.GetHashCode();
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        switch (EffectBoundType)
        {
            case EffectBoundType.Nothing:
                break;
            case EffectBoundType.Call:
                break;
            case EffectBoundType.Hide:
                break;
            case EffectBoundType.Other:
                break;
            default:
                break;
        }
    }
}
