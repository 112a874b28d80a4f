/*
 * Serializable data record with public fields for an effect prefab, where it appears (attach
 * point, position, rotation, scale), timing values, an audio clip whose volume and pitch default
 * to 1, and buff and reset options. Nothing in this file reads or checks these values.
 */
using UnityEngine;

[System.Serializable]
public class BattleEffectInfo
{
    public bool nouse;
    public bool audioNearListener;
    public float time;
    public GameObject prefab;
    public string showPoint;
    public Vector3 showPosition;
    public Vector3 showEuler;
    public float showScaler;
    public AudioClip clip;
    public float duration;
    public bool isChild;
    public float delay;
    public string skillGroupId;
    public int buffIndex;
    public bool DirectAddBuff;
    public bool noDestory;
    public bool wordStay;
    public bool RestPos;
    public Vector3 resetPos;
    public Vector3 restAngle;
    public float soundVolume = 1;
    public float soundpitch = 1;
    public bool localScalerFlag;
    public Vector3 localScaler;
    public BattleEffectInfo()
    {

    }
}
