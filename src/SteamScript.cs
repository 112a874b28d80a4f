/*
 * RealPause: while true, the pause screens and the time-scaling skills leave Time.timeScale alone.
 * Nothing in the game sets it, so it stays false.
 */
public static class SteamScript
{
    public static bool RealPause;
}
