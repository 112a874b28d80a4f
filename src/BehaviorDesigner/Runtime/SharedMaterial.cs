/*
 * Shared Material variable; a Material converts implicitly into a new instance referencing that
 * same material.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedMaterial : SharedVariable<UnityEngine.Material>
    {
        public static implicit operator SharedMaterial(UnityEngine.Material value) { return new SharedMaterial { mValue = value }; }
    }
}
