// Stand-in for Unity's 3D physics: Physics queries, Collider and its kinds, Rigidbody, RaycastHit, Ray,
// Collision, ContactPoint and the physics enums. Holds only what src calls. Plain: there is no physics
// world, so nothing collides and bodies keep what is set without simulation; the queries other than Raycast
// and OverlapSphere hit nothing. Those two meet the world boxes (Collider.bounds, rotation ignored) of the live,
// enabled colliders on the mask's layers, triggers too as by Unity's default: Raycast reports the nearest box
// it enters, OverlapSphere every box within radius of the center.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public struct Ray
    {
        Vector3 m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;

        // The world axis-aligned box of the shape (scale applied, rotation ignored).
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
                return new Bounds { center = transform.TransformPoint(LocalCenter), size = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) };
            }
        }

        /// <summary>
        /// For spheres and capsules this gives the nearest point of their box, not of the curved
        /// surface that Unity uses.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position) => Clamp(position, bounds);

        internal static Vector3 Clamp(Vector3 p, Bounds b)
        {
            Vector3 min = b.min, max = b.center + b.extents;
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// Each axis takes its own scale, so a non-uniformly scaled sphere becomes a box with
        /// unequal sides, whereas Unity scales the radius by the largest axis.
        /// </summary>
        internal override Vector3 LocalSize => Vector3.one * (radius * 2f);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// The capsule always stands along local Y, whereas Unity's capsule can lie along any local
        /// axis through its direction setting.
        /// </summary>
        internal override Vector3 LocalSize => new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }

        /// <summary>
        /// The transform is set at once, whereas Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        /// <summary>
        /// These force methods do nothing, so velocity stays as set, whereas Unity changes it at
        /// the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force) { }
    }

    public static class Physics
    {
        static readonly RaycastHit[] s_NoHits = new RaycastHit[0];

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            foreach (Collider c in Lifecycle.FindAll(typeof(Collider)))
            {
                if (!Queried(c, layerMask) || !Enters(origin, d, c.bounds, out float t, out Vector3 normal) || t > nearest) continue;
                nearest = t;
                hitInfo = new RaycastHit { collider = c, point = origin + d * t, normal = normal };
            }
            return hitInfo.collider != null;
        }

        static bool Queried(Collider c, int layerMask) => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0;

        // The slab test: where a ray from outside the box first enters it, and the normal of that face.
        static bool Enters(Vector3 origin, Vector3 d, Bounds b, out float t, out Vector3 normal)
        {
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z };
            float[] hi = { lo[0] + b.size.x, lo[1] + b.size.y, lo[2] + b.size.z }, n = new float[3];
            float enter = 0f, exit = float.PositiveInfinity;
            int face = -1;
            t = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float near = ((dir[i] > 0 ? lo[i] : hi[i]) - o[i]) / dir[i], far = ((dir[i] > 0 ? hi[i] : lo[i]) - o[i]) / dir[i];
                if (near > enter) { enter = near; face = i; }
                exit = Math.Min(exit, far);
                if (enter > exit) return false;
            }
            if (face < 0) return false;
            n[face] = dir[face] > 0 ? -1f : 1f;
            t = enter;
            normal = new Vector3(n[0], n[1], n[2]);
            return true;
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5) => s_NoHits;
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) { hitInfo = default; return false; }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = -5) => s_NoHits;
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Lifecycle.FindAll(typeof(Collider)).ConvertAll(o => (Collider)o)
                .FindAll(c => Queried(c, layerMask) && (Collider.Clamp(position, c.bounds) - position).sqrMagnitude <= radius * radius).ToArray();

        // The point of the collider's box, placed at position, nearest to point.
        public static Vector3 ClosestPoint(Vector3 point, Collider collider, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored, so the box keeps its world size and orientation,
            // whereas Unity places the collider's shape at that rotation.
            Bounds b = collider.bounds;
            b.center = b.center - collider.transform.position + position;
            return Collider.Clamp(point, b);
        }
    }
}
