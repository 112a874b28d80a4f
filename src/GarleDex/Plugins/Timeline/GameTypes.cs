/*
 * Target of the alias `using GameTypes = GarleDex.Plugins.Timeline.GameTypes;` in one timeline
 * script, which takes nothing from it.
 */
namespace GarleDex.Plugins.Timeline
{
    public static class GameTypes
    {
    }
}
