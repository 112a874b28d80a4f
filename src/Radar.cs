/*
 * Radar chart of the team screen. UpdateValue(index, value) moves the point of axis index from the
 * centre out to value (clamped to 0..1) times radius; axis i points at 90 + i * 360 / n degrees.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{
    public RectTransform[] points;
    public float radius = 100;

    public void UpdateValue(int index, float value)
    {
        if (points == null || index < 0 || index >= points.Length || points[index] == null) return;
        var angle = (90f + index * 360f / points.Length) * Mathf.Deg2Rad;
        points[index].localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * (radius * Mathf.Clamp01(value));
    }
}
