/*
 * A character that area hits can strike (AreaHitBehaviour); dead ones are skipped.
 */
public class Character : CharacterCtrlBase
{
    public bool IsDead;
}
