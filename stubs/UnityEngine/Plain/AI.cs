// Stand-in for UnityEngine.AI (NavMeshAgent, NavMesh, NavMeshPath, NavMeshHit). Holds only what src calls.
// Plain: there is no baked NavMesh, so agents keep what is set and do not move by themselves, no agent is on
// a mesh, paths are not found and samples hit nothing. Warp places the agent where asked.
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
            hit = default;
            return false;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float baseOffset { get; set; }
        public bool isStopped { get; set; }
        public Vector3 destination { get; set; }
        public Vector3 velocity { get; set; }
        public bool isOnNavMesh => false;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return false;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => false;

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }
    }
}
