/*
 * Where a hallow lies on a map's card board: the node card and the depth. Two keys with the same
 * node and depth are the same place, whatever their event type.
 */
public class HallowDepthNodeInfo
{
    public int node;
    public int depth;
    public CardEventType eventType;

    public override bool Equals(object obj)
    {
        var other = obj as HallowDepthNodeInfo;
        return other != null && node == other.node && depth == other.depth;
    }

    public override int GetHashCode()
    {
        return node.GetHashCode() + depth.GetHashCode();
    }
}
