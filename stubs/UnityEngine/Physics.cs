// A stand-in for the Unity engine: 2D box colliders with raycasts and trigger messages, and 3D
// raycasts against the triangles of meshes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal virtual void Bounds(out Vector2 min, out Vector2 max) => min = max = transform.position;
    }

    /// <summary>An axis-aligned box of size, centred at offset from its transform and scaled with it.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }

        /// <summary>
        /// The box ignores the transform's rotation. Unity's box collider turns with its transform.
        /// </summary>
        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector2 centre = transform.TransformPoint(offset);
            Vector3 scale = transform.lossyScale;
            var half = new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            min = centre - half;
            max = centre + half;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching.Clear();

        static List<Collider2D> Colliders() => Engine.LiveComponents<Collider2D>().Where(c => c.enabled).ToList();

        /// <summary>The nearest collider on a layer in the mask that the ray meets; one holding the origin is met at once.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            // A miss returns a null collider and an infinite distance, while Unity's miss has
            // distance 0. This struct also lacks Unity's conversion of a hit to bool.
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x, min.x, max.x, ref near, ref far) && Slab(origin.y, direction.y, min.y, max.y, ref near, ref far) && near < best.distance)
                    best = new RaycastHit2D { collider = c, distance = near, point = origin + direction * near };
            }
            return best;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0) return origin >= min && origin <= max;
            float a = (min - origin) / direction, b = (max - origin) / direction;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }

        /// <summary>
        /// Sends the trigger messages for overlapping pairs where one is a trigger and neither holds
        /// the other: Enter on the first frame, Stay on every frame, Exit when they part or one goes.
        /// </summary>
        internal static void Step()
        {
            // No rigidbody is needed here for trigger messages. Unity sends them only when at
            // least one collider of the pair has a Rigidbody2D.
            List<Collider2D> colliders = Colliders();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && !Holds(a.transform, b.transform) && !Holds(b.transform, a.transform) && Overlap(a, b))
                        now.Add((a, b));
                }
            var overlapping = new HashSet<(Collider2D, Collider2D)>(now);
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !overlapping.Contains(p)))
                Tell(a, b, "OnTriggerExit2D");
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!touching.Contains((a, b))) Tell(a, b, "OnTriggerEnter2D");
                Tell(a, b, "OnTriggerStay2D");
            }
            touching = overlapping;
        }

        static bool Holds(Transform parent, Transform t)
        {
            for (; t != null; t = t.parent) if (t == parent) return true;
            return false;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            a.Bounds(out Vector2 aMin, out Vector2 aMax);
            b.Bounds(out Vector2 bMin, out Vector2 bMax);
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;
        }

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            TellOne(a, b, message);
            TellOne(b, a, message);
        }

        // To the scripts on the collider's object and on its parents, as Unity tells the rigidbody's.
        static void TellOne(Collider2D to, Collider2D other, string message)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            for (Transform t = to.transform; t != null; t = t.parent)
                foreach (MonoBehaviour m in t.gameObject.components.OfType<MonoBehaviour>().Where(Engine.Runs).ToList())
                    Engine.Send(m, message, other);
        }
    }

    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];
        int[] triangleArray = new int[0];

        /// <summary>Each read gives a copy, as in Unity.</summary>
        public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set => vertexArray = (Vector3[])value.Clone(); }
        public int[] triangles { get => (int[])triangleArray.Clone(); set => triangleArray = (int[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        /// <summary>
        /// Here mesh and sharedMesh are the same object. Unity's mesh getter hands out a copy of
        /// the shared mesh on first use.
        /// </summary>
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; set; }
        public Vector3 point { get; set; }
        public int triangleIndex { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        /// <summary>The nearest hit on a triangle of a mesh on a layer in the mask, the triangles taken into world space.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            direction = direction.normalized;
            // Meshes are hit through their MeshFilter with no collider, and from either side of a
            // triangle. Unity casts only against colliders and does not hit a mesh collider's back
            // faces.
            foreach (GameObject g in Engine.Live().Where(g => (layerMask & 1 << g.layer) != 0))
            {
                Mesh mesh = g.GetComponent<MeshFilter>()?.sharedMesh;
                if (mesh == null) continue;
                Vector3[] v = mesh.vertices.Select(g.transform.TransformPoint).ToArray();
                int[] t = mesh.triangles;
                for (int i = 0; i + 2 < t.Length; i += 3)
                    if (Meets(origin, direction, v[t[i]], v[t[i + 1]], v[t[i + 2]], out float d) && d <= maxDistance && d < hitInfo.distance)
                        hitInfo = new RaycastHit { transform = g.transform, point = origin + direction * d, triangleIndex = i / 3, distance = d };
            }
            return hitInfo.transform != null;
        }

        // The ray-triangle test of Moller and Trumbore.
        static bool Meets(Vector3 origin, Vector3 direction, Vector3 a, Vector3 b, Vector3 c, out float distance)
        {
            distance = 0;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Math.Abs(det) < 1e-8f) return false;
            Vector3 s = origin - a, q = Vector3.Cross(s, e1);
            float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(direction, q) / det;
            distance = Vector3.Dot(e2, q) / det;
            return u >= 0 && v >= 0 && u + v <= 1 && distance >= 0;
        }
    }
}
