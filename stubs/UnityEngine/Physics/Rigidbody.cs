// Stand-in for UnityEngine.Rigidbody, ForceMode, Collision and the joints (Unity engine): body state only; forces change the stored velocities, nothing is simulated.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0
    }

    public class Rigidbody : Component
    {
        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;
        private bool m_IsKinematic;
        private float m_Mass = 1f;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        // ForceMode.Force: the force acts over one fixed step.
        private Vector3 Change(Vector3 amount)
        {
            return amount * (Time.fixedDeltaTime / m_Mass);
        }

        /// <summary>
        /// The mode is ignored and the velocity changes at once; Unity applies the force in the
        /// next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!m_IsKinematic)
            {
                m_Velocity += Change(force);
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!m_IsKinematic)
            {
                m_AngularVelocity += Change(torque);
            }
        }
    }

    public class Collision
    {
        private Collider m_Collider;

        public GameObject gameObject
        {
            // Nothing here sets m_Collider, so this is null, unlike Unity's object that was hit.
            get { return m_Collider != null ? m_Collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }
    }

    public class Joint : Component
    {
    }

    public class CharacterJoint : Joint
    {
    }
}
