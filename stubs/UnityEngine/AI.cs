// Stand-in for Unity's navigation, not Unity itself: no NavMesh. The agent is run by the frame
// loop like a script and moves its transform straight toward the destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 velocity;
        Vector3 destination;
        bool hasDestination;
        bool isStopped;

        public void SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
        }

        public void Stop()
        {
            isStopped = true;
        }

        void Update()
        {
            Vector3 from = transform.position;
            if (hasDestination && !isStopped && Vector3.Distance(from, destination) > stoppingDistance)
            {
                transform.position = Vector3.MoveTowards(from, destination, speed * Time.deltaTime);
            }
            velocity = (transform.position - from) * (1f / Time.deltaTime);
        }
    }
}
