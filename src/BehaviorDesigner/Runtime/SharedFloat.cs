/*
 * Shared float variable; the implicit conversion sets the value through the Value property instead
 * of writing mValue directly.
 */
using System;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
    }
}
