/*
 * Wraps an AnimationCurve as a shared variable, with an implicit conversion that stores the curve
 * directly in mValue.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedAnimationCurve : SharedVariable<UnityEngine.AnimationCurve>
    {
        public static implicit operator SharedAnimationCurve(UnityEngine.AnimationCurve value) { return new SharedAnimationCurve { mValue = value }; }
    }
}
