/// <summary>
/// Identifies one finished event by map name, depth, node index and event id. Equals requires the
/// exact same runtime type and all four fields equal. GetHashCode folds the same four fields with
/// an unchecked 17/23 multiply-add, counting null strings as 0, so equal instances hash alike and
/// overflow wraps instead of throwing.
/// </summary>
public class FinishInfo
{
    public string mapName;
    public int depth;
    public int nodeIndex;
    public string eventId;

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        var other = (FinishInfo)obj;
        return (mapName == other.mapName) && (depth == other.depth) && (nodeIndex == other.nodeIndex) &&
               (eventId == other.eventId);
    }

    public override int GetHashCode()
    {
        
        unchecked
        {
            int hash = 17;
            hash = (hash * 23) + ((mapName != null) ? mapName.GetHashCode() : 0);
            hash = (hash * 23) + depth.GetHashCode();
            hash = (hash * 23) + nodeIndex.GetHashCode();
            hash = (hash * 23) + ((eventId != null) ? eventId.GetHashCode() : 0);
            return hash;
        }
    }
}
