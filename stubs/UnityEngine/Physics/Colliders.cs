// Stand-in for UnityEngine.Collider and its shapes (Unity engine): world-space shapes from the transform, used by the Physics queries and trigger checks.
using System;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial()
        {
        }

        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }

    public enum CollisionFlags
    {
        Below = 4
    }

    public class Collider : Component
    {
        private bool m_Enabled = true;
        private bool m_IsTrigger;
        private PhysicMaterial m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public PhysicMaterial sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        internal virtual Shape GetShape()
        {
            return Shape.Box(transform.position, transform.rotation, Vector3.zero);
        }

        internal static Vector3 AbsScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }

        internal Shape CapsuleShape(Vector3 center, float radius, float height, int direction)
        {
            Vector3 s = AbsScale(transform);
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float axisScale = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            float radiusScale = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
            float r = radius * radiusScale;
            float half = Math.Max(height * 0.5f * axisScale - r, 0f);
            Vector3 c = transform.TransformPoint(center);
            Vector3 worldAxis = transform.rotation * axis;
            return Shape.Capsule(c - worldAxis * half, c + worldAxis * half, r);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Shape GetShape()
        {
            return Shape.Box(transform.TransformPoint(center), transform.rotation, Vector3.Scale(size * 0.5f, AbsScale(transform)));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Shape GetShape()
        {
            Vector3 s = AbsScale(transform);
            Vector3 c = transform.TransformPoint(center);
            return Shape.Capsule(c, c, radius * Mathf.Max(s.x, s.y, s.z));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Shape GetShape()
        {
            return CapsuleShape(center, radius, height, direction);
        }
    }

    // A mesh is not modelled: the collider is the box center/size in local space (the mesh's bounds).
    public class MeshCollider : Collider
    {
        /// <summary>
        /// Unity's MeshCollider has no center or size fields; it takes its shape from its
        /// sharedMesh.
        /// </summary>
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Shape GetShape()
        {
            return Shape.Box(transform.TransformPoint(center), transform.rotation, Vector3.Scale(size * 0.5f, AbsScale(transform)));
        }
    }

    // Moves without collision; it always reports standing on ground.
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            return CollisionFlags.Below;
        }

        internal override Shape GetShape()
        {
            return CapsuleShape(center, radius, height, 1);
        }
    }
}
