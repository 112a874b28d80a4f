/*
 * Serializable wrapper around a single Unity Object reference, as stored in EffectHistory's list.
 */
using UnityEngine;

[System.Serializable]
public class EffectInfo
{
    public Object history;
}
