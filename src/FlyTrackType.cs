/*
 * Names for projectile tracks (ProjectileMover.trackType is a TrackShowType): Target is the track
 * that follows its target.
 */
public static class FlyTrackType
{
    public const TrackShowType Target = TrackShowType.直线追踪;
}
