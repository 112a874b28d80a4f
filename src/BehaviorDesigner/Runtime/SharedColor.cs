/*
 * Shared Color variable; a Color converts implicitly into a new instance storing it in mValue.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedColor : SharedVariable<UnityEngine.Color>
    {
        public static implicit operator SharedColor(UnityEngine.Color value) { return new SharedColor { mValue = value }; }
    }
}
