/*
 * PlayMaker state names of the player's FSM that C# code switches to by name.
 */
public enum FSMState
{
    EVA
}
