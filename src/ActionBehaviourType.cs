/*
 * Ids of character behaviours (BEHAVIOURS.es3) that C# code checks with ContainBehaviour.
 */
public static class ActionBehaviourType
{
    /// <summary>
    /// Kill exp also levels the equipped skills.
    /// </summary>
    public const int ExpPlusSkillAction = 1;
}
