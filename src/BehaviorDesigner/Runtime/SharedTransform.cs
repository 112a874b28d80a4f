/*
 * Shared Transform variable; a Transform converts implicitly into a new instance referencing that
 * same transform.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedTransform : SharedVariable<UnityEngine.Transform>
    {
        public static implicit operator SharedTransform(UnityEngine.Transform value) { return new SharedTransform { mValue = value }; }
    }
}
