// Stand-in for the Unity engine's navigation (NavMesh, NavMeshAgent, ...; in namespace UnityEngine as in the Unity 5.4 API the game calls): the whole world is walkable; paths are straight lines and agents walk them at their speed.
using System;

namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathInvalid = 2
    }

    public struct NavMeshHit
    {
        private Vector3 m_Position;

        internal NavMeshHit(Vector3 position)
        {
            m_Position = position;
        }

        public Vector3 position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }
    }

    public class NavMeshPath
    {
        private Vector3[] m_Corners = new Vector3[0];
        private NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;

        public Vector3[] corners
        {
            get { return (Vector3[])m_Corners.Clone(); }
        }

        public NavMeshPathStatus status
        {
            get { return m_Status; }
        }

        internal void SetStraight(Vector3 from, Vector3 to)
        {
            m_Corners = new Vector3[] { from, to };
            m_Status = NavMeshPathStatus.PathComplete;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Always succeeds with the source point unchanged, whatever maxDistance and areaMask
            // are; Unity returns false when no NavMesh point lies within maxDistance.
            hit = new NavMeshHit(sourcePosition);
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.SetStraight(sourcePosition, targetPosition);
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private float m_Speed = 3.5f;
        private float m_AngularSpeed = 120f;
        private float m_StoppingDistance;
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private bool m_UpdatePosition = true;
        private bool m_UpdateRotation = true;
        private bool m_IsStopped;
        private bool m_HasPath;
        private Vector3 m_Destination;
        private float m_RemainingDistance;
        private NavMeshPath m_Path = new NavMeshPath();

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public float angularSpeed
        {
            get { return m_AngularSpeed; }
            set { m_AngularSpeed = value; }
        }

        public float stoppingDistance
        {
            get { return m_StoppingDistance; }
            set { m_StoppingDistance = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public bool hasPath
        {
            get { return m_HasPath; }
        }

        public bool isOnNavMesh
        {
            get { return true; }
        }

        public float remainingDistance
        {
            get { return m_RemainingDistance; }
        }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        /// <summary>
        /// The path and remainingDistance are ready at once; in Unity a path may take several
        /// frames to compute while pathPending is true.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            m_Path = new NavMeshPath();
            m_Path.SetStraight(transform.position, target);
            m_RemainingDistance = (target - transform.position).magnitude;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.SetStraight(transform.position, targetPosition);
            return true;
        }

        public void Stop()
        {
            m_IsStopped = true;
        }

        public void Resume()
        {
            m_IsStopped = false;
        }

        private void Step(float deltaTime)
        {
            Vector3 position = transform.position;
            Vector3 toTarget = m_Destination - position;
            float distance = toTarget.magnitude;
            // The agent moves at full speed from the first step and halts stoppingDistance short
            // of the target; Unity's agent accelerates, brakes and steers around other agents.
            float travel = Math.Min(m_Speed * deltaTime, Math.Max(distance - m_StoppingDistance, 0f));
            if (m_IsStopped || travel <= 0f || deltaTime <= 0f)
            {
                m_RemainingDistance = distance;
                return;
            }
            Vector3 direction = toTarget / distance;
            Vector3 move = direction * travel;
            if (m_UpdatePosition)
            {
                transform.position = position + move;
            }
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (m_UpdateRotation && flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * deltaTime);
            }
            m_RemainingDistance = distance - travel;
        }

        internal static void EngineStep(float deltaTime)
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (agent != null && agent.enabled && agent.gameObject.activeInHierarchy && agent.m_HasPath)
                {
                    agent.Step(deltaTime);
                }
            }
        }
    }

    /// <summary>
    /// Carving, center and size have no effect on paths or agents here; in Unity agents avoid an
    /// obstacle, and with carving on it cuts a hole in the NavMesh.
    /// </summary>
    public class NavMeshObstacle : Behaviour
    {
        private bool m_Carving;
        private Vector3 m_Center;
        private Vector3 m_Size = Vector3.one;

        public bool carving
        {
            get { return m_Carving; }
            set { m_Carving = value; }
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }
}
