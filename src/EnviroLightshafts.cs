/*
 * A serializable pair of toggles, both on by default for new instances.
 */
using System;
using UnityEngine;

[Serializable]
public class EnviroLightshafts
{
    [Tooltip("Use sunlight shafts?")]
    public bool sunLightShafts = true;
    [Tooltip("Use moonlight shafts?")]
    public bool moonLightShafts = true;
}
