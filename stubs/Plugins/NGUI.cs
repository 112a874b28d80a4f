// Stand-in for the NGUI pieces src uses: NGUITools.DestroyChildren and the UITweener components
// TweenColor and TweenTransform. Holds only what src calls. Real behaviour: a tweener starts when
// enabled, waits its delay, runs for its duration on the player loop (unscaled time, as NGUI's default)
// and then calls its onFinished callbacks and disables itself. PlayReverse, ResetToBeginning and onFinished
// are for the game's TweenScaler (src), meant to derive from UITweener.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class NGUITools
{
    public static void DestroyChildren(this Transform t)
    {
        for (var i = t.childCount - 1; i >= 0; i--) UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<Action> onFinished = new List<Action>();
    private float factor, waited;
    private bool forward = true;

    public void AddOnFinished(Action callback) => onFinished.Add(callback);

    public void SetOnFinished(Action callback)
    {
        onFinished.Clear();
        onFinished.Add(callback);
    }

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    public void ResetToBeginning()
    {
        waited = 0;
        factor = forward ? 0 : 1;
        Sample(factor);
    }

    private void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    private void Update()
    {
        var dt = Time.unscaledDeltaTime;
        if (waited < delay) { waited += dt; return; }
        var step = duration <= 0 ? 1 : dt / duration;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        Sample(factor);
        if (forward ? factor < 1 : factor > 0) return;
        enabled = false;
        waited = 0;
        foreach (var callback in onFinished.ToArray()) callback();
    }

    protected abstract void Sample(float factor);
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Sample(float f)
    {
        var g = GetComponent<Graphic>();
        if (g != null) g.color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
    }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;
    private Vector3 start;
    private bool hasStart;

    protected override void Sample(float f)
    {
        if (to == null) return;
        if (!hasStart) { start = from != null ? from.position : transform.position; hasStart = true; }
        transform.position = start + (to.position - start) * f;
    }
}
