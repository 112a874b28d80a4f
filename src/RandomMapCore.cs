/*
 * Calls Utility.RollRound once at start with this object's configured range.
 */
using UnityEngine;
using DG.Tweening;

public class RandomMapCore : MonoBehaviour
{
    public float minRange;
    public float maxRange;

    void Start()
    {
        Utility.RollRound(minRange, maxRange);
    }

    private void Update()
    {
    }
}
