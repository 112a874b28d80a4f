/*
 * Accumulates unscaled fixed-step time. Whenever the total exceeds onceDuration, it decrements
 * repeatTime, resets the accumulator and runs the tick hook. Because acc starts at onceDuration,
 * the first tick lands on the first physics step.
 */
using UnityEngine;

public class FrequenceHitDetect : MonoBehaviour
{
    public float onceDuration;
    public int repeatTime;
    private float acc;
    private HitDetect HitDetect;
    private void Start()
    {
        HitDetect = GetComponent<HitDetect>();
        acc = onceDuration;
    }
    public void FixedUpdate()
    {
        NoTimeDo();
        acc += Time.fixedUnscaledDeltaTime;
        if (acc > onceDuration)
        {
            repeatTime--;
            acc = 0;
            TimeDo();
        }
        if (repeatTime <= 0)
        {
            Destroy(this);
        }
    }
    void NoTimeDo()
    {
    }
    void TimeDo()
    {

    }
}
