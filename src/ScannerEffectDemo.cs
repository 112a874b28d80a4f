/*
 * The scanning ring effect shown while the game is paused: while enabled the ring grows out from
 * ScannerOrigin, ScanDistance units far. Drawing it is the renderer's part.
 */
using UnityEngine;

public class ScannerEffectDemo : MonoSingleton<ScannerEffectDemo>
{
    public Transform ScannerOrigin;
    public float ScanDistance;
    public float ScanSpeed = 50f;

    private void Update()
    {
        ScanDistance += ScanSpeed * Time.unscaledDeltaTime;
    }
}
