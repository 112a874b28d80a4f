/*
 * Each frame, stretches an 8-wide UI line from this object to mTarget.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawTargetTracker : MonoBehaviour {
    Transform mTarget;
    Image Line;
    void Update()
    {
        Vector3 src = mTarget.localPosition;
        Vector3 dist = transform.localPosition;
        Line.rectTransform.sizeDelta = new Vector2(8, Vector3.Distance(src, dist));
        // Atan2 gives the direction in degrees; adding 270 turns the image's up axis onto it, e.g.
        // a target straight right yields 270.
        double AngleRadic = Mathf.Atan2(src.y - dist.y, src.x - dist.x);
        double Angle = AngleRadic * 180.0f / Mathf.PI;
        Line.transform.rotation = Quaternion.Euler(0, 0, (float)Angle + 270);
    }
}
