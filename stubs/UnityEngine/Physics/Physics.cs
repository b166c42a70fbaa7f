// Stand-in for UnityEngine.Physics, RaycastHit and QueryTriggerInteraction (Unity engine): queries against enabled colliders of active objects, and trigger messages each fixed step.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }

        public Vector3 normal
        {
            get { return m_Normal; }
            set { m_Normal = value; }
        }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // Overlapping trigger pairs from the last fixed step.
        private static HashSet<(Collider, Collider)> s_Pairs = new HashSet<(Collider, Collider)>(PairComparer.Instance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        private static bool IsLive(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static List<Collider> Candidates(int layerMask, QueryTriggerInteraction query)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!IsLive(c) || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                // UseGlobal always lets triggers be hit here; Unity follows
                // Physics.queriesHitTriggers, which is true unless the project turns it off.
                if (c.isTrigger && query == QueryTriggerInteraction.Ignore)
                {
                    continue;
                }
                list.Add(c);
            }
            return list;
        }

        private static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
            {
                return hits;
            }
            foreach (Collider c in Candidates(layerMask, query))
            {
                float distance;
                Vector3 point;
                Vector3 normal;
                if (c.GetShape().Raycast(origin, dir, maxDistance, radius, out distance, out point, out normal))
                {
                    RaycastHit hit = new RaycastHit();
                    hit.m_Point = point;
                    hit.m_Normal = normal;
                    hit.m_Distance = distance;
                    hit.m_Collider = c;
                    hits.Add(hit);
                }
            }
            hits.Sort((p, q) => p.m_Distance.CompareTo(q.m_Distance));
            return hits;
        }

        private static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction query, out RaycastHit hitInfo)
        {
            List<RaycastHit> hits = CastAll(origin, direction, radius, maxDistance, layerMask, query);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        private static Component Body(Collider c)
        {
            Component body = c.GetComponentInParent<Rigidbody>();
            if (body == null)
            {
                body = c.GetComponentInParent<CharacterController>();
            }
            return body;
        }

        internal static void EngineFixedStep()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (IsLive(c))
                {
                    live.Add(c);
                }
            }
            Shape[] shapes = new Shape[live.Count];
            Bounds[] bounds = new Bounds[live.Count];
            Component[] bodies = new Component[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                shapes[i] = live[i].GetShape();
                bounds[i] = shapes[i].GetBounds();
                bodies[i] = Body(live[i]);
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(PairComparer.Instance);
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Pairs where neither collider is a trigger are skipped, so no
                    // OnCollisionEnter, Stay or Exit is ever sent and bodies pass through each
                    // other; Unity resolves such contacts and can send collision messages for
                    // them.
                    if (!live[i].isTrigger && !live[j].isTrigger)
                    {
                        continue;
                    }
                    if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && bodies[i] == bodies[j]))
                    {
                        continue;
                    }
                    if (BoundsTouch(bounds[i], bounds[j]) && Shape.Overlap(shapes[i], shapes[j]))
                    {
                        now.Add((live[i], live[j]));
                    }
                }
            }
            List<(string, Collider, Collider)> messages = new List<(string, Collider, Collider)>();
            // A pair whose collider was disabled or deactivated since the last step is missing
            // from now, so both sides get OnTriggerExit here; Unity sends no exit in that case.
            foreach ((Collider, Collider) pair in s_Pairs)
            {
                if (!now.Contains(pair))
                {
                    messages.Add(("OnTriggerExit", pair.Item1, pair.Item2));
                }
            }
            foreach ((Collider, Collider) pair in now)
            {
                messages.Add((s_Pairs.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair.Item1, pair.Item2));
            }
            s_Pairs = now;
            foreach ((string, Collider, Collider) m in messages)
            {
                Send(m.Item1, m.Item2, m.Item3);
                Send(m.Item1, m.Item3, m.Item2);
            }
        }

        private static bool BoundsTouch(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center;
            Vector3 e = a.extents + b.extents + Vector3.one * 1e-3f;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
        }

        // Unordered pairs of colliders, compared by reference.
        private class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public static readonly PairComparer Instance = new PairComparer();

            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2))
                    || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        private static void Send(string message, Collider receiver, Collider other)
        {
            if (receiver != null && receiver.gameObject != null)
            {
                receiver.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static void EngineReset()
        {
            s_Pairs.Clear();
        }
    }
}
