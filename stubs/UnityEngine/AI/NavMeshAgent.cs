// Stand-in for the Unity engine (UnityEngine.AI): only what the game calls. See the README.
namespace UnityEngine.AI
{
    // There is no nav mesh: a destination gives a straight path, and the agent moves only when warped.
    public class NavMeshAgent : Behaviour
    {
        public float stoppingDistance { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public bool pathPending => false;
        public bool hasPath { get; private set; }
        public Vector3 destination { get; private set; }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            return true;
        }

        public void ResetPath() => hasPath = false;

        public void CompleteOffMeshLink()
        {
        }
    }
}
