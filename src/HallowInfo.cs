//神器 
public class HallowInfo
{
    /// <summary>
    /// UnForce is implicitly 0, so the members are 0, 1 and 2.
    /// </summary>
    public enum ForceType
    {
        UnForce,
        ForceTeam = 1,
        ForceEnemy = 2
    }

    public string HallowId;
    public int depth;
    public int node;
}
