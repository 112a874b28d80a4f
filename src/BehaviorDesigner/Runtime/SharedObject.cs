/*
 * Shared UnityEngine.Object variable; unlike the other wrappers here its conversion is explicit,
 * so callers must write a cast.
 */
using System;
using Object = UnityEngine.Object;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedObject : SharedVariable<UnityEngine.Object>
    {
        public static explicit operator SharedObject(UnityEngine.Object value) { return new SharedObject { mValue = value }; }
    }
}
