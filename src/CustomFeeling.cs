/*
 * Fixed reward sizes of the prop pick screen: the number of prop cards a treasure chest or a story
 * reward offers.
 */
public enum CustomFeeling
{
    Trasure = 3,
    TaskRewards = 5
}
