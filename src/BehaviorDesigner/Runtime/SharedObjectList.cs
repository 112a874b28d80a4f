/*
 * Shared list of Unity objects; the implicit conversion keeps a reference to the given list rather
 * than copying it, so both share edits.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedObjectList : SharedVariable<List<UnityEngine.Object>>
    {
        public static implicit operator SharedObjectList(List<UnityEngine.Object> value) { return new SharedObjectList { mValue = value }; }
    }
}
