// Stand-in for Unity's 2D physics: rigidbodies that integrate velocity and gravity, box and circle colliders, raycasts and trigger contacts.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float scale = mode == ForceMode2D.Impulse ? 1 : Time.deltaTime;
            velocity = new Vector2(velocity.x + force.x * scale, velocity.y + force.y * scale);
        }
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector2 offset;

        internal Vector3 center => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, offset);
        internal float scale => Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

        // Moves a point into the collider's unrotated frame, centred on it.
        internal Vector3 Local(Vector3 p) => Quaternion.Euler(0, 0, -transform.rotation.angle) * (p - center);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 half => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D { distance = float.MaxValue };
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float d = Distance(c, origin, direction);
                if (d <= distance && d < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = d };
            }
            return hit;
        }

        internal static Collider2D[] Colliders() => Engine.components.OfType<Collider2D>().Where(c => c.enabled && c && c.gameObject.activeInHierarchy).ToArray();

        internal static void Simulate(float dt)
        {
            foreach (var body in Engine.components.OfType<Rigidbody2D>().Where(b => b && b.gameObject.activeInHierarchy).ToList())
            {
                if (!body.isKinematic)
                    body.velocity = new Vector2(body.velocity.x + gravity.x * body.gravityScale * dt, body.velocity.y + gravity.y * body.gravityScale * dt);
                if (body.velocity.x != 0 || body.velocity.y != 0)
                    body.transform.position += (Vector3)body.velocity * dt;
                body.transform.localRotation.angle += body.angularVelocity * dt;
            }
            var colliders = Colliders();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a && b && Overlap(a, b))
                    {
                        Send(a, b);
                        Send(b, a);
                    }
                }
            }
        }

        static void Send(Collider2D to, Collider2D other)
        {
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                b.Call("OnTriggerStay2D", other);
        }

        // Distance along a ray to a collider, 0 when the ray starts inside, infinity when it misses.
        static float Distance(Collider2D c, Vector3 origin, Vector3 direction)
        {
            var o = c.Local(origin);
            var d = Quaternion.Euler(0, 0, -c.transform.rotation.angle) * direction;
            float length = MathF.Sqrt(d.x * d.x + d.y * d.y);
            d = d * (1 / length);
            if (c is CircleCollider2D circle)
            {
                float r = circle.radius * c.scale;
                float b = o.x * d.x + o.y * d.y;
                float cc = o.x * o.x + o.y * o.y - r * r;
                if (cc <= 0)
                    return 0;
                float disc = b * b - cc;
                return disc < 0 || b > 0 ? float.PositiveInfinity : -b - MathF.Sqrt(disc);
            }
            var half = ((BoxCollider2D)c).half;
            float near = 0;
            float far = float.PositiveInfinity;
            foreach (var (p, v, h) in new[] { (o.x, d.x, half.x), (o.y, d.y, half.y) })
            {
                if (Math.Abs(v) < 1e-6f)
                {
                    if (Math.Abs(p) > h)
                        return float.PositiveInfinity;
                    continue;
                }
                float t1 = (-h - p) / v;
                float t2 = (h - p) / v;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                var d = a.center - b.center;
                float r = ca.radius * a.scale + cb.radius * b.scale;
                return d.x * d.x + d.y * d.y <= r * r;
            }
            if (a is CircleCollider2D)
                return Overlap(b, a);
            var box = (BoxCollider2D)a;
            if (b is CircleCollider2D circle)
            {
                var p = box.Local(b.center);
                float dx = Math.Max(Math.Abs(p.x) - box.half.x, 0);
                float dy = Math.Max(Math.Abs(p.y) - box.half.y, 0);
                float r = circle.radius * b.scale;
                return dx * dx + dy * dy <= r * r;
            }
            return Separated((BoxCollider2D)b, box) == false && Separated(box, (BoxCollider2D)b) == false;
        }

        // Whether the axes of box a separate it from box b's corners.
        static bool Separated(BoxCollider2D a, BoxCollider2D b)
        {
            var corners = new[] { (-1, -1), (-1, 1), (1, -1), (1, 1) }
                .Select(s => a.Local(b.center + b.transform.rotation * new Vector3(s.Item1 * b.half.x, s.Item2 * b.half.y)))
                .ToArray();
            return corners.All(p => p.x > a.half.x) || corners.All(p => p.x < -a.half.x)
                || corners.All(p => p.y > a.half.y) || corners.All(p => p.y < -a.half.y);
        }
    }
}
