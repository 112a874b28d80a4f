/*
 * Shared Quaternion variable; a Quaternion converts implicitly into a new instance holding that
 * rotation in mValue.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedQuaternion : SharedVariable<UnityEngine.Quaternion>
    {
        public static implicit operator SharedQuaternion(UnityEngine.Quaternion value) { return new SharedQuaternion { mValue = value }; }
    }
}
