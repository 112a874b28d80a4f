/*
 * A battle controller with only a private flag and the base message subscriptions.
 */
using UnityEngine;

public class OnGameFailLogical : BattleController
{
    private bool cost = false;
}
