/*
 * NGUI-style tween of the local scale from `from` to `to`; playing, reversing, resetting and the
 * finished callbacks are UITweener's.
 */
using UnityEngine;

public class TweenScaler : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}
