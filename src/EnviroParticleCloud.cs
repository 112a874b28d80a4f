/*
 * Serializable references that pair each of two layers' particle systems with its material.
 */
using System;
using UnityEngine;



[Serializable]
public class EnviroParticleCloud
{
    public ParticleSystem layer1System;
    public Material layer1Material;
    public ParticleSystem layer2System;
    public Material layer2Material;
}
