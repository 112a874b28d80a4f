/*
 * Scene names the battle-finish logic refers to by nameof.
 */
public enum SceneType
{
    InGame,
    Apocalypse
}
