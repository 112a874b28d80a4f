/*
 * Shapes an AudioSource's volume over one clip length with curve scaled by voulmeFactor, then
 * removes this component. SetValue supplies the source, factor and curve, and OnEnable restarts
 * the elapsed time.
 */
using UnityEngine;

public class AudiosController : MonoBehaviour
{
    public AudioSource aus;
    public float voulmeFactor;

    public AnimationCurve curve;

    float acc;
    public void SetValue(AudioSource ass, float volume, AnimationCurve curve)
    {
        aus = ass;
        voulmeFactor = volume;
        this.curve = curve;
    }

    private void OnEnable()
    {
        acc = 0;
    }

    private void Update()
    {
        // v is the fraction of the clip elapsed, e.g. 1.5 s into a 3 s clip gives 0.5.
        var v = acc / aus.clip.length;

        // Destroy takes effect at the end of the frame, so the volume is still set once more with
        // v above 1.
        if (v > 1)
        {
            Destroy(this);
        }
        aus.volume = voulmeFactor * curve.Evaluate(v);
        acc += Time.deltaTime;
    }
}
