// Stand-in for UnityEngine.Physics (Unity can't run here): ray, line and sphere queries against the
// enabled colliders on active objects. A ray that starts inside a collider does not hit it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            List<RaycastHit> hits = Cast(ray, maxDistance);
            hitInfo = default(RaycastHit);
            foreach (RaycastHit hit in hits)
            {
                if (hitInfo.transform == null || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                }
            }
            return hitInfo.transform != null;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Cast(new Ray(origin, direction), maxDistance).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in EngineHost.ActiveColliders())
            {
                // Each collider counts as the box between the corners GetBox gives, so the sphere
                // is tested against that box, whereas Unity tests the collider's own shape.
                collider.GetBox(out Vector3 min, out Vector3 max);
                float dx = Math.Max(Math.Max(min.x - position.x, 0), position.x - max.x);
                float dy = Math.Max(Math.Max(min.y - position.y, 0), position.y - max.y);
                float dz = Math.Max(Math.Max(min.z - position.z, 0), position.z - max.z);
                if (dx * dx + dy * dy + dz * dz <= radius * radius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        private static List<RaycastHit> Cast(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            if (d.magnitude == 0)
            {
                return hits;
            }
            foreach (Collider collider in EngineHost.ActiveColliders())
            {
                // Rays are tested against the same box and hit at its near face, whereas Unity
                // hits the collider's own surface.
                collider.GetBox(out Vector3 min, out Vector3 max);
                if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y && o.z >= min.z && o.z <= max.z)
                {
                    continue;
                }
                float near = 0;
                float far = float.PositiveInfinity;
                if (Slab(o.x, d.x, min.x, max.x, ref near, ref far) && Slab(o.y, d.y, min.y, max.y, ref near, ref far) && Slab(o.z, d.z, min.z, max.z, ref near, ref far) && near <= maxDistance)
                {
                    Rigidbody body = collider.GetComponentInParent<Rigidbody>();
                    hits.Add(new RaycastHit { transform = body != null ? body.transform : collider.transform, point = o + d * near, distance = near });
                }
            }
            return hits;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-8f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
