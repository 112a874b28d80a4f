/*
 * A plain serializable class, not a component, so its name field stands alone rather than
 * shadowing Object.name. Instances show up as entries that can be edited in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class EnviroSatellite
{
    [Tooltip("Name of this satellite")]
    public string name;

    [Tooltip("Prefab with model that get instantiated.")]
    public GameObject prefab;

    [Tooltip("Orbit distance.")]
    public float orbit;

    [Tooltip("Orbit modification on x axis.")]
    public float xRot;

    [Tooltip("Orbit modification on y axis.")]
    public float yRot;

    [Tooltip("Orbit modification on z axis.")]
    public float zRot;
}
