// Stands in for the Unity engine: colliders as world boxes, raycasts, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Extents => Vector3.zero;

        // The world box around the collider, turned with its transform.
        public Bounds bounds
        {
            get
            {
                Quaternion q = transform.rotation;
                Vector3 e = Extents, ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
                var extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(transform.position + q * center, extents * 2);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents => new Vector3(radius, radius, radius);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static List<(Collider collider, Bounds bounds)> Colliders() =>
            World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Select(c => (c, c.bounds)).ToList();

        /// <summary>
        /// Unity tests each collider's real shape and returns hits in no set order. This stub tests
        /// the world bounding box, so spheres act as boxes, and it sorts hits by distance.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var (c, b) in Colliders())
            {
                if (b.Contains(origin)) continue;
                double near = 0, far = double.PositiveInfinity;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9)
                    {
                        if (origin[i] < b.min[i] || origin[i] > b.max[i]) near = double.PositiveInfinity;
                        continue;
                    }
                    double t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = (float)near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = RaycastAll(origin, direction, maxDistance).FirstOrDefault();
            return hitInfo.collider;
        }

        // Sends the enter messages on the first frame two colliders overlap.
        internal static void Step()
        {
            // Unity needs a Rigidbody for these messages and also sends Stay and Exit. This stub
            // sends only Enter, for any two overlapping bounds.
            var all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Bounds a = all[i].bounds, b = all[j].bounds;
                    if (a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z)
                    {
                        var pair = (all[i].collider, all[j].collider);
                        now.Add(pair);
                        if (!World.touching.Contains(pair)) entered.Add(pair);
                    }
                }
            World.touching = now;
            foreach (var (a, b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    World.SendAll(a.gameObject, "OnTriggerEnter", b);
                    World.SendAll(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    World.SendAll(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                    World.SendAll(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                }
            }
        }
    }
}
