/*
 * ScriptableObject asset that holds a serializable list of EffectInfo entries, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EffectHistory : ScriptableObject
{
    public List<EffectInfo> histories = new List<EffectInfo>();
}
