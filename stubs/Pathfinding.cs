// Stand-in for the A* pathfinding package: AILerp moves its transform in a straight line to its
// destination, Patrol hands it its targets in turn, and AstarPath has no graph to scan.
using UnityEngine;

namespace Pathfinding
{
    public class AILerp : MonoBehaviour
    {
        /// <summary>Seconds between path requests to the same destination.</summary>
        public const float RepathRate = 0.5f;

        public float speed = 3;
        public bool canMove = true;
        /// <summary>Nowhere until it is set.</summary>
        public Vector3 destination = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

        bool requestedOnce, computing;
        Vector3 requested, pathEnd;
        float nextRepath;

        public bool hasPath { get; private set; }
        /// <summary>True for the frame of each path request.</summary>
        public bool pathPending { get; private set; }
        public bool reachedEndOfPath { get; private set; }

        void Update()
        {
            pathPending = false;
            if (computing)
            {
                computing = false;
                hasPath = true;
                pathEnd = new Vector3(requested.x, requested.y, transform.position.z);
            }
            if (!float.IsPositiveInfinity(destination.x) && (!requestedOnce || destination != requested || Time.time + 1e-4f >= nextRepath))
            {
                requestedOnce = computing = pathPending = true;
                requested = destination;
                nextRepath = Time.time + RepathRate;
            }
            if (hasPath && canMove)
                transform.position = Vector3.MoveTowards(transform.position, pathEnd, speed * Time.deltaTime);
            // A request for somewhere else ends the old path.
            reachedEndOfPath = hasPath && transform.position == pathEnd && (!computing || (Vector2)requested == (Vector2)pathEnd);
        }
    }

    public class Patrol : MonoBehaviour
    {
        public Transform[] targets;
        /// <summary>Seconds to wait at each target before going on to the next.</summary>
        public float delay;

        int index;
        float arrivedAt = -1;
        AILerp agent;

        void Awake()
        {
            agent = GetComponent<AILerp>();
        }

        void Update()
        {
            if (targets == null || targets.Length == 0) return;
            index %= targets.Length;
            if ((Vector2)transform.position == (Vector2)targets[index].position)
            {
                if (arrivedAt < 0) arrivedAt = Time.time;
                if (Time.time + 1e-4f >= arrivedAt + delay)
                {
                    index = (index + 1) % targets.Length;
                    arrivedAt = -1;
                }
            }
            else arrivedAt = -1;
            agent.destination = targets[index].position;
        }
    }
}

public class AstarPath : MonoBehaviour
{
    /// <summary>A straight-line mover has no graph, so there is nothing to rescan.</summary>
    public void Scan() { }
}
