/*
 * Shared Rect variable; a Rect converts implicitly into a new instance holding it in mValue.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedRect : SharedVariable<UnityEngine.Rect>
    {
        public static implicit operator SharedRect(UnityEngine.Rect value) { return new SharedRect { mValue = value }; }
    }
}
