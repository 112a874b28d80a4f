using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// The behavior object.
    /// </summary>
    [AddComponentMenu("Behavior Designer/Behavior Tree")]
    public class BehaviorTree : Behavior
    {
    }
}
