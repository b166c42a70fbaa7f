// Stand-in helper for the Unity engine's physics (no Unity API): a collider's world-space shape, an oriented box or a capsule (a sphere when its ends meet), with ray and overlap tests.
using System;

namespace UnityEngine
{
    internal struct Shape
    {
        public bool isBox;
        public Vector3 center;
        public Quaternion rotation;
        public Vector3 half;
        public Vector3 a;
        public Vector3 b;
        public float radius;

        public static Shape Box(Vector3 center, Quaternion rotation, Vector3 half)
        {
            Shape s = new Shape();
            s.isBox = true;
            s.center = center;
            s.rotation = rotation;
            s.half = half;
            return s;
        }

        public static Shape Capsule(Vector3 a, Vector3 b, float radius)
        {
            Shape s = new Shape();
            s.a = a;
            s.b = b;
            s.radius = radius;
            s.center = (a + b) * 0.5f;
            s.rotation = Quaternion.identity;
            return s;
        }

        public Bounds GetBounds()
        {
            if (isBox)
            {
                Vector3 ax = rotation * new Vector3(half.x, 0f, 0f);
                Vector3 ay = rotation * new Vector3(0f, half.y, 0f);
                Vector3 az = rotation * new Vector3(0f, 0f, half.z);
                Vector3 e = new Vector3(
                    Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(center, e * 2f);
            }
            Vector3 lo = new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)) - Vector3.one * radius;
            Vector3 hi = new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)) + Vector3.one * radius;
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        // The point of the shape's core (the box itself, or the capsule's segment) nearest to p.
        private Vector3 ClosestCorePoint(Vector3 p)
        {
            if (isBox)
            {
                Vector3 local = Quaternion.Inverse(rotation) * (p - center);
                local.x = Mathf.Clamp(local.x, -half.x, half.x);
                local.y = Mathf.Clamp(local.y, -half.y, half.y);
                local.z = Mathf.Clamp(local.z, -half.z, half.z);
                return center + rotation * local;
            }
            return ClosestOnSegment(a, b, p);
        }

        private static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            if (len2 < 1e-12f)
            {
                return a;
            }
            float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
            return a + ab * t;
        }

        // Distance between the two cores by alternating projections (both are convex), less both radii.
        public static bool Overlap(Shape s, Shape t)
        {
            Vector3 p = t.center;
            Vector3 q = s.ClosestCorePoint(p);
            for (int i = 0; i < 24; i++)
            {
                p = t.ClosestCorePoint(q);
                Vector3 next = s.ClosestCorePoint(p);
                if ((next - q).sqrMagnitude < 1e-10f)
                {
                    q = next;
                    break;
                }
                q = next;
            }
            // Shapes up to 1e-3 apart count as overlapping, and if 24 rounds pass without the
            // points settling, the last pair decides, so results right at contact are approximate.
            float reach = (s.isBox ? 0f : s.radius) + (t.isBox ? 0f : t.radius) + 1e-3f;
            return (p - q).sqrMagnitude <= reach * reach;
        }

        // A ray (or a sphere of sweepRadius moved along it) against the shape. Starting inside is no hit, as in Unity.
        public bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, float sweepRadius, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = Vector3.zero;
            normal = Vector3.zero;
            float t;
            if (isBox)
            {
                // Growing the box by sweepRadius on every axis gives square edges and corners
                // rather than the rounded ones a swept sphere traces, so near an edge or corner
                // this can hit where Unity's sphere cast misses, and the point worked out below
                // can lie off the box.
                Vector3 h = half + Vector3.one * sweepRadius;
                Quaternion inv = Quaternion.Inverse(rotation);
                Vector3 o = inv * (origin - center);
                Vector3 d = inv * dir;
                if (!RayBox(o, d, h, out t, out normal))
                {
                    return false;
                }
                normal = rotation * normal;
            }
            else
            {
                float r = radius + sweepRadius;
                if (!RayCapsule(origin, dir, a, b, r, out t))
                {
                    return false;
                }
                Vector3 hitCenter = origin + dir * t;
                normal = (hitCenter - ClosestOnSegment(a, b, hitCenter)).normalized;
            }
            if (t > maxDistance)
            {
                return false;
            }
            distance = t;
            point = origin + dir * t - normal * sweepRadius;
            return true;
        }

        private static bool RayBox(Vector3 o, Vector3 d, Vector3 h, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            if (Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y && Math.Abs(o.z) <= h.z)
            {
                return false;
            }
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < -hi || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-hi - oi) / di;
                float t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axis = i;
                }
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar)
                {
                    return false;
                }
            }
            if (axis < 0 || tNear < 0f)
            {
                return false;
            }
            float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0f ? -1f : 1f;
            normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            t = tNear;
            return true;
        }

        private static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            t = 0f;
            Vector3 oc = o - c;
            float b = Vector3.Dot(d, oc);
            float cc = oc.sqrMagnitude - r * r;
            if (cc <= 0f)
            {
                return false;
            }
            float h = b * b - cc;
            if (h < 0f)
            {
                return false;
            }
            t = -b - (float)Math.Sqrt(h);
            return t >= 0f;
        }

        private static bool RayCapsule(Vector3 o, Vector3 d, Vector3 pa, Vector3 pb, float r, out float t)
        {
            t = 0f;
            Vector3 ba = pb - pa;
            float baba = Vector3.Dot(ba, ba);
            if (baba < 1e-12f)
            {
                return RaySphere(o, d, pa, r, out t);
            }
            if ((ClosestOnSegment(pa, pb, o) - o).sqrMagnitude <= r * r)
            {
                return false;
            }
            Vector3 oa = o - pa;
            float bard = Vector3.Dot(ba, d);
            float baoa = Vector3.Dot(ba, oa);
            float rdoa = Vector3.Dot(d, oa);
            float oaoa = Vector3.Dot(oa, oa);
            float qa = baba - bard * bard;
            float qb = baba * rdoa - baoa * bard;
            float qc = baba * oaoa - baoa * baoa - r * r * baba;
            float h = qb * qb - qa * qc;
            if (qa > 1e-12f && h >= 0f)
            {
                float tb = (-qb - (float)Math.Sqrt(h)) / qa;
                float y = baoa + tb * bard;
                if (y > 0f && y < baba)
                {
                    t = tb;
                    return t >= 0f;
                }
            }
            float ta;
            float tc;
            bool hitA = RaySphere(o, d, pa, r, out ta);
            bool hitB = RaySphere(o, d, pb, r, out tc);
            if (hitA && (!hitB || ta <= tc))
            {
                t = ta;
                return true;
            }
            if (hitB)
            {
                t = tc;
                return true;
            }
            return false;
        }
    }
}
