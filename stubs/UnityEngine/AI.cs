// Stand-in for the Unity engine (not the engine itself): navigation agents that walk straight to
// their destination, and obstacles.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 velocity;
        public Vector3 destination { get; private set; }
        bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        internal void Step(float dt)
        {
            if (!enabled || isStopped || !hasDestination) { velocity = Vector3.zero; return; }
            Vector3 from = transform.position;
            // Walks straight toward the destination at speed, ignoring NavMesh paths and
            // obstacles, unlike Unity's agent.
            Vector3 to = Vector3.MoveTowards(from, destination, speed * dt);
            velocity = (to - from) / dt;
            if (velocity.sqrMagnitude < 1e-8f) { velocity = Vector3.zero; return; }
            transform.position = to;
            Vector3 flat = new Vector3(velocity.x, 0, velocity.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
