// Stand-in for UnityEngine.AI: no navigation mesh; an agent walks straight toward its destination at its speed.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public float baseOffset { get; set; }
        public bool updateRotation { get; set; } = true;
        internal bool isStopped { get; set; }
        public bool isOnNavMesh => isActiveAndEnabled;
        public Vector3 velocity { get; set; }
        public Vector3 nextPosition => transform.position;
        public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }
        /// <summary>
        /// This always returns true and marks a path; Unity's SetDestination returns false when the
        /// request fails, such as for an agent that is not on a NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 point) { target = point; hasPath = true; isStopped = false; return true; }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
        public void Resume() { isStopped = false; }
        public void Stop() { isStopped = true; }

        internal void Step(float dt)
        {
            if (!hasPath || isStopped) { velocity = Vector3.zero; return; }
            Vector3 to = target - transform.position; to.y = 0;
            if (to.magnitude <= Mathf.Max(stoppingDistance, 0.01f)) { velocity = Vector3.zero; return; }
            velocity = to.normalized * speed;
            transform.position = Vector3.MoveTowards(transform.position, transform.position + to, speed * dt);
            if (updateRotation) transform.rotation = Quaternion.LookRotation(to);
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
