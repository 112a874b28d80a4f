/*
 * Shakes this object's position without end, using the configured duration, strength, vibrato and
 * randomness.
 */
using UnityEngine;
using DG.Tweening;
public class ShakePower : MonoBehaviour
{
    public float random;
    public float time;
    public int vibation;
    public float strength;
    void Start()
    {
        // A loop count of -1 makes the DOTween shake repeat forever. Yoyo plays alternate cycles
        // in reverse.
        transform.DOShakePosition(time, strength, vibation, random).SetLoops(-1, LoopType.Yoyo);
    }
}
