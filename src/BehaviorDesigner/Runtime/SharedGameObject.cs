/*
 * Shared GameObject variable; a GameObject converts implicitly into a new instance that stores the
 * same reference in mValue.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedGameObject : SharedVariable<UnityEngine.GameObject>
    {
        public static implicit operator SharedGameObject(UnityEngine.GameObject value) { return new SharedGameObject { mValue = value }; }
    }
}
