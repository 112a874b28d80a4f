/*
 * The in-game debug console's log: lines go to the engine log.
 */
using UnityEngine;

public static class GameConsole
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
