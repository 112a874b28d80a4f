// Stand-in for UnityEngine.AI (NavMeshAgent, NavMesh, NavMeshPath, NavMeshHit). Holds only what src calls.
// Plain flat navigation: the whole world is one flat, open mesh with no obstacles. An enabled agent on an
// active object is on the mesh; SetDestination gives it a straight-line path, and each frame
// (EngineLoop.Updating) an agent that is not stopped moves straight toward it at `speed` (no acceleration),
// faces where it goes and halts within stoppingDistance. Disabling the agent drops its path, as Unity does.
// Paths are always found (the straight line); a sample hits the point asked. Warp places the agent there.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public sealed class NavMeshPath
    {
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> moving = new List<NavMeshAgent>();
        bool hasPath;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float baseOffset { get; set; }
        public bool isStopped { get; set; }
        Vector3 destination;
        public Vector3 velocity { get; set; }
        public bool isOnNavMesh => isActiveAndEnabled;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            destination = target;
            if (!hasPath)
            {
                hasPath = true;
                if (moving.Count == 0)
                {
                    EngineLoop.Updating += Tick;
                    EngineLoop.Resetting += Clear;
                }
                moving.Add(this);
            }
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => isOnNavMesh;

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        static void Tick()
        {
            foreach (var agent in moving.ToArray())
                if (!agent.Move()) moving.Remove(agent);
            if (moving.Count == 0) Clear();
        }

        static void Clear()
        {
            foreach (var agent in moving) agent.hasPath = false;
            moving.Clear();
            EngineLoop.Updating -= Tick;
            EngineLoop.Resetting -= Clear;
        }

        // One frame's step; false once the path is done or dropped.
        bool Move()
        {
            velocity = Vector3.zero;
            if (!isOnNavMesh) return hasPath = false;
            if (isStopped) return true;
            var to = destination - transform.position;
            float left = to.magnitude - stoppingDistance;
            if (left <= 0f) return hasPath = false;
            var dir = to / to.magnitude;
            float step = Mathf.Min(speed * Time.deltaTime, left);
            transform.position += dir * step;
            velocity = dir * speed;
            var flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
            return true;
        }
    }
}
