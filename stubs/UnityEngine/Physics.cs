// Stands in for Unity's engine: Physics queries and trigger messages against box colliders, Collider, BoxCollider, Rigidbody, RaycastHit.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;

        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Size => Vector3.zero;

        // world axis-aligned bounds of the oriented box
        public Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(Center), Vector3.zero);
                Vector3 e = Size * 0.5f;
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(Center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            // the ray in the box's own space; the ray parameter stays the world distance
            Vector3 o = transform.InverseTransformPoint(ray.origin) - Center;
            Vector3 d = transform.InverseTransformVector(ray.direction);
            Vector3 e = Size * 0.5f;
            float tMin = 0f, tMax = maxDistance;
            int axis = -1;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -e[i] || o[i] > e[i]) return false;
                    continue;
                }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (axis < 0) return false;
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            hit.collider = this;
            hit.distance = tMin;
            hit.point = ray.origin + ray.direction * tMin;
            hit.normal = transform.TransformDirection(Vector3.Scale(n, Inv(transform.lossyScale))).normalized;
            return true;
        }

        static Vector3 Inv(Vector3 s) => new Vector3(s.x != 0 ? 1 / s.x : 0, s.y != 0 ? 1 / s.y : 0, s.z != 0 ? 1 / s.z : 0);

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        // the box's centre and three half axes in world space
        internal void Box(out Vector3 c, out Vector3[] axes)
        {
            c = transform.TransformPoint(Center);
            Vector3 e = Size * 0.5f;
            axes = new[] { transform.TransformVector(new Vector3(e.x, 0, 0)), transform.TransformVector(new Vector3(0, e.y, 0)), transform.TransformVector(new Vector3(0, 0, e.z)) };
        }

        // separating-axis test of two oriented boxes
        internal bool Overlaps(Collider other)
        {
            Box(out Vector3 ca, out Vector3[] a);
            other.Box(out Vector3 cb, out Vector3[] b);
            var tests = new List<Vector3>(a);
            tests.AddRange(b);
            foreach (Vector3 x in a) foreach (Vector3 y in b) tests.Add(Vector3.Cross(x, y));
            Vector3 d = cb - ca;
            foreach (Vector3 t in tests)
            {
                if (t.sqrMagnitude < 1e-12f) continue;
                Vector3 ax = t.normalized;
                float ra = 0, rb = 0;
                foreach (Vector3 x in a) ra += Mathf.Abs(Vector3.Dot(x, ax));
                foreach (Vector3 y in b) rb += Mathf.Abs(Vector3.Dot(y, ax));
                if (Mathf.Abs(Vector3.Dot(d, ax)) > ra + rb) return false;
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    /// <summary>
    /// This stub has no members and moves nothing, unlike Unity, where a Rigidbody is simulated
    /// with gravity and velocity.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in GameObject.all)
                foreach (Component c in go.components)
                    if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
            // Hits come back sorted by distance here, whereas Unity's RaycastAll gives them in no
            // guaranteed order.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);

        static void Tell(Collider to, string message, Collider other)
        {
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) mb.Message(message, other);
        }

        // OnTriggerEnter/OnTriggerExit between overlapping colliders where one is a trigger
        internal static void RunTriggers()
        {
            List<Collider> list = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            // Here a pair is reported whenever one of its colliders is a trigger, with no
            // Rigidbody needed and no layer collision matrix applied. Unity sends trigger messages
            // only when one of the pair has a Rigidbody and their layers are set to collide, and
            // it also sends OnTriggerStay, which is never sent here.
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                    if ((list[i].isTrigger || list[j].isTrigger) && list[i].Overlaps(list[j])) now.Add((list[i], list[j]));
            foreach (var p in now)
                if (!overlaps.Contains(p)) { Tell(p.Item1, "OnTriggerEnter", p.Item2); Tell(p.Item2, "OnTriggerEnter", p.Item1); }
            foreach (var p in overlaps)
                if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) { Tell(p.Item1, "OnTriggerExit", p.Item2); Tell(p.Item2, "OnTriggerExit", p.Item1); }
            overlaps.Clear();
            overlaps.UnionWith(now);
        }
    }
}
