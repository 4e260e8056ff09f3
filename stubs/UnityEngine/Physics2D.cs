// Stand-in for the Unity engine's 2D physics (UnityEngine): bodies move by their MovePosition
// target or velocity, colliders are axis-aligned boxes (an edge touches where a segment crosses a
// box), and touching pairs get the collision and trigger messages. No forces, no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal Vector2? target;

        public Vector2 velocity;
        public float angularVelocity;

        public Vector2 position { get { return transform.position; } set { transform.position = value; } }

        public void MovePosition(Vector2 position) { target = position; }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Vector3 min { get { return new Vector3(center.x - size.x / 2, center.y - size.y / 2, 0f); } }
        public Vector3 max { get { return new Vector3(center.x + size.x / 2, center.y + size.y / 2, 0f); } }

        internal static Bounds Around(Vector2[] points, Vector2 at)
        {
            float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
            foreach (var p in points)
            {
                minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x); minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
            }
            minX += at.x; maxX += at.x; minY += at.y; maxY += at.y;
            return new Bounds { center = new Vector3((minX + maxX) / 2, (minY + maxY) / 2, 0f), size = new Vector3(maxX - minX, maxY - minY, 0f) };
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 Center { get { return transform.position; } }

        // An axis-aligned box in world space.
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds { get { return new Bounds { center = Center, size = size }; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Bounds bounds { get { return new Bounds { center = Center, size = new Vector3(2 * radius, 2 * radius, 0f) }; } }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points;

        public override Bounds bounds { get { return Bounds.Around(points, Center); } }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points;

        public override Bounds bounds { get { return Bounds.Around(points, Center); } }

        // True where one of the edge's segments crosses the box.
        internal bool Crosses(Bounds box)
        {
            for (int i = 0; i + 1 < points.Length; i++)
                if (Physics2D.SegmentEnters(points[i] + Center, points[i + 1] + Center, box) != null) return true;
            return false;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Enemy", "Obstacle" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static List<Collider2D> colliders;
        static int collidersVersion = -1;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            ignored.Clear();
            touching = new HashSet<(Collider2D, Collider2D)>();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(pair); else ignored.Remove(pair);
        }

        static List<Collider2D> Colliders()
        {
            if (collidersVersion != Host.version)
            {
                colliders = Object.FindObjectsOfType<Collider2D>().OrderBy(c => c.gameObject.id).ToList();
                collidersVersion = Host.version;
            }
            return colliders.Where(c => c.enabled).ToList();
        }

        static Rigidbody2D Body(Collider2D c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() != null) return t.GetComponent<Rigidbody2D>();
            return null;
        }

        // The nearest collider whose box the ray crosses within the distance, leaving out colliders
        // that contain the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var c in Colliders())
            {
                var box = c.bounds;
                if (origin.x >= box.min.x && origin.x <= box.max.x && origin.y >= box.min.y && origin.y <= box.max.y) continue;
                float? t = SegmentEnters(origin, origin + direction * distance, box);
                if (t != null && t.Value < nearest)
                {
                    nearest = t.Value;
                    hit.collider = c;
                }
            }
            return hit;
        }

        // Where (0 to 1) the segment from a to b first enters the box, or null when it misses it.
        internal static float? SegmentEnters(Vector2 a, Vector2 b, Bounds box)
        {
            float t0 = 0f, t1 = 1f;
            float[] start = { a.x, a.y }, delta = { b.x - a.x, b.y - a.y }, min = { box.min.x, box.min.y }, max = { box.max.x, box.max.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (delta[axis] == 0f)
                {
                    if (start[axis] < min[axis] || start[axis] > max[axis]) return null;
                    continue;
                }
                float ta = (min[axis] - start[axis]) / delta[axis], tb = (max[axis] - start[axis]) / delta[axis];
                t0 = Math.Max(t0, Math.Min(ta, tb));
                t1 = Math.Min(t1, Math.Max(ta, tb));
                if (t0 > t1) return null;
            }
            return t0;
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            if (a is EdgeCollider2D edgeA) return !(b is EdgeCollider2D) && edgeA.Crosses(b.bounds);
            if (b is EdgeCollider2D edgeB) return edgeB.Crosses(a.bounds);
            Bounds p = a.bounds, q = b.bounds;
            return p.min.x < q.max.x && q.min.x < p.max.x && p.min.y < q.max.y && q.min.y < p.max.y;
        }

        static Vector2 ContactPoint(Collider2D a, Collider2D b)
        {
            Bounds p = a.bounds, q = b.bounds;
            return new Vector2((Math.Max(p.min.x, q.min.x) + Math.Min(p.max.x, q.max.x)) / 2, (Math.Max(p.min.y, q.min.y) + Math.Min(p.max.y, q.max.y)) / 2);
        }

        // The physics step: moves the bodies, then sends the messages of the touching pairs, to
        // the earlier-created object first.
        internal static void Step(float deltaTime)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.target != null) body.position = body.target.Value;
                else body.position += body.velocity * deltaTime;
                body.target = null;
            }
            var all = Colliders();
            var boxes = all.Select(c => c.bounds).ToArray();
            var bodies = all.Select(c => Body(c) != null).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Bounds p = boxes[i], q = boxes[j];
                    if (!(bodies[i] || bodies[j]) || !(p.min.x <= q.max.x && q.min.x <= p.max.x && p.min.y <= q.max.y && q.min.y <= p.max.y)) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
                    if (!Touch(a, b)) continue;
                    now.Add((a, b));
                    bool wasTouching = touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (wasTouching) continue;
                        SendTo(a.gameObject, "OnTriggerEnter2D", b);
                        SendTo(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        string message = wasTouching ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        var point = new[] { new ContactPoint2D { point = ContactPoint(a, b) } };
                        SendTo(a.gameObject, message, new Collision2D { gameObject = b.gameObject, contacts = point });
                        SendTo(b.gameObject, message, new Collision2D { gameObject = a.gameObject, contacts = point });
                    }
                }
            touching = now;
        }

        static void SendTo(GameObject go, string message, object argument)
        {
            if (go == null) return;
            foreach (var script in go.GetComponents<MonoBehaviour>()) Host.Send(script, message, argument);
        }
    }
}
