/*
 * Defines an asset type that holds a list of animator state behaviours.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class AnimationScriptable : ScriptableObject
{
    [SerializeField]
    public List<StateMachineBehaviour> behaviors;

}
