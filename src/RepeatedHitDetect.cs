/*
 * Pulses a collider. It is disabled at every physics step and re-enabled only on steps where more
 * than onceDuration of unscaled time has passed, so it is live for one step per period. After
 * repeatTime pulses the component removes itself and leaves the collider enabled; a repeatTime of
 * 0 pulses forever.
 */
using UnityEngine;

public class RepeatedHitDetect : MonoBehaviour
{
    public float onceDuration;
    public int repeatTime;
    private float acc;
    private int currentTime;
    private Collider co;
    private void Start()
    {
        co = GetComponent<Collider>();
        acc = onceDuration;
    }
    public void FixedUpdate()
    {
        NoTimeDo();
        acc += Time.fixedUnscaledDeltaTime;
        if (acc > onceDuration)
        {
            currentTime++;
            acc = 0;
            TimeDo();
        }
        if (currentTime >= repeatTime && repeatTime !=0)
        {
            Destroy(this);
        }
    }
    void NoTimeDo()
    {
        if(co!= null)
        {
            co.enabled = false;
        }
    }
    void TimeDo()
    {
        if (co != null)
        {
            co.enabled = true;
        }
    }
}
