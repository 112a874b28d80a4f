using System;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// External behavior tree.
    /// </summary>
    [Serializable]
    public class ExternalBehaviorTree : ExternalBehavior
    {
    }
}
