/*
 * Asset holding a list of background clips, each paired with a level name.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class BGMController : ScriptableObject
{
    public List<BGMConfig> configs;
}

[System.Serializable]
public class BGMConfig
{
    public string LevelName;
    public AudioClip aus;
}
