/*
 * A prop and how many of it are given: quest stage rewards and decomposition results.
 */
public class AwardInfo
{
    public string propId;
    public int num = 1;
}
