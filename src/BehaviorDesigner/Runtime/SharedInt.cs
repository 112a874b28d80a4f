/*
 * Shared int variable; an int converts implicitly into a new instance holding it.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; }
    }
}
