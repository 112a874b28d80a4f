/*
 * Holds serializable season state. lastSeason is serialized but hidden, so it is not edited in the
 * Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class EnviroSeasons
{
    public enum Seasons { Spring, Summer, Autumn, Winter }

    [Tooltip("When enabled the system will change seasons automaticly when enough days passed.")]
    public bool calcSeasons;

    [Tooltip("The current season.")]
    public Seasons currentSeasons;

    [HideInInspector]
    public Seasons lastSeason;
}
