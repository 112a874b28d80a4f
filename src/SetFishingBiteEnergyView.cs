/*
 * Declares a state behaviour with no overrides, so attaching it does nothing.
 */
using UnityEngine;

public class SetFishingBiteEnergyView : StateMachineBehaviour
{
}
