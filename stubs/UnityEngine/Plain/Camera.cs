// Stand-in for Unity's Camera and Light. Holds only what src calls. Plain: nothing renders; they keep what is
// set and answer with defaults. Camera's point conversions are plain perspective maths over the Screen size.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Lifecycle.FindAll(typeof(Camera)))
                {
                    if (!c.enabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    first ??= c;
                }
                return first;
            }
        }

        float W => Math.Max(1, Screen.width);
        float H => Math.Max(1, Screen.height);
        float Tan => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 q = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(q.z) < 1e-6f) return new Vector3(W * 0.5f, H * 0.5f, q.z);
            float nx = q.x / (q.z * Tan * (W / H)), ny = q.y / (q.z * Tan);
            return new Vector3((nx + 1f) * 0.5f * W, (ny + 1f) * 0.5f * H, q.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float z = position.z;
            var local = new Vector3((position.x * 2f - 1f) * Tan * (W / H) * z, (position.y * 2f - 1f) * Tan * z, z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(position.x / W, position.y / H, position.z));

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            return new Ray(p, p - transform.position);
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
