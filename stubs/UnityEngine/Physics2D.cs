// Stand-in for the Unity engine: plain 2D physics of boxes, bodies and contacts, written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Concrete here and carrying the box size itself; in Unity Collider2D is abstract and size
    /// belongs to BoxCollider2D.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);
        public bool isTrigger;

        internal float[] Box()
        {
            Vector3 p = transform.position;
            return new[] { p.x - size.x / 2, p.y - size.y / 2, p.x + size.x / 2, p.y + size.y / 2 };
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        internal Vector2 force;
        internal bool stoppedX, stoppedY;

        public void AddForce(Vector2 f)
        {
            force = force + f;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        const float Gap = 0.001f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static Collider2D[] Colliders()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y };
            float nearest = distance;
            // Triggers are never hit here; Unity's raycasts hit triggers by default.
            foreach (Collider2D c in Colliders().Where(c => !c.isTrigger))
            {
                float[] b = c.Box();
                float enter = 0f, exit = distance;
                for (int a = 0; a < 2; a++)
                {
                    if (d[a] == 0f)
                    {
                        if (o[a] < b[a] || o[a] > b[a + 2]) exit = -1f;
                        continue;
                    }
                    float t1 = (b[a] - o[a]) / d[a], t2 = (b[a + 2] - o[a]) / d[a];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                // A ray that starts inside a box ignores that box here; Unity by default reports
                // the collider the ray starts in.
                bool inside = o[0] > b[0] && o[0] < b[2] && o[1] > b[1] && o[1] < b[3];
                if (!inside && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        internal static void Step()
        {
            Collider2D[] colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            // Kinematic bodies are left out entirely here, so setting their velocity never moves
            // them; Unity moves kinematic bodies by their velocity.
            Rigidbody2D[] bodies = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(rb => !rb.isKinematic).ToArray();
            foreach (Rigidbody2D rb in bodies)
            {
                rb.velocity = rb.velocity + (new Vector2(0f, -9.81f * rb.gravityScale) + rb.force) * Time.deltaTime;
                rb.force = Vector2.zero;
                Collider2D own = colliders.FirstOrDefault(c => c.gameObject == rb.gameObject && !c.isTrigger);
                float dx = Move(own, colliders, 0, rb.velocity.x * Time.deltaTime, touching);
                rb.stoppedX = dx != rb.velocity.x * Time.deltaTime;
                rb.transform.position += new Vector3(dx, 0f, 0f);
                float dy = Move(own, colliders, 1, rb.velocity.y * Time.deltaTime, touching);
                rb.stoppedY = dy != rb.velocity.y * Time.deltaTime;
                rb.transform.position += new Vector3(0f, dy, 0f);
            }
            float[][] boxes = colliders.Select(c => c.Box()).ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && Counts(a, b) && (touching.Contains((a, b)) || Touch(boxes[i], boxes[j])))
                    {
                        touching.Add((a, b));
                        touching.Add((b, a));
                        if (!contacts.Contains((a, b)))
                        {
                            Enter(a, b);
                            Enter(b, a);
                        }
                    }
                }
            }
            contacts = touching;
            foreach (Rigidbody2D rb in bodies)
            {
                rb.velocity = new Vector2(rb.stoppedX ? 0f : rb.velocity.x, rb.stoppedY ? 0f : rb.velocity.y);
                rb.stoppedX = rb.stoppedY = false;
            }
        }

        static bool Counts(Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
            if (a.isTrigger || b.isTrigger)
            {
                return ra || rb;
            }
            return (ra && !ra.isKinematic) || (rb && !rb.isKinematic);
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            if (self.isTrigger || other.isTrigger)
            {
                Engine.Send(self.gameObject, "OnTriggerEnter2D", other);
            }
            else
            {
                Engine.Send(self.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
            }
        }

        static bool Touch(float[] a, float[] b)
        {
            return a[0] < b[2] + Gap && b[0] < a[2] + Gap && a[1] < b[3] + Gap && b[1] < a[3] + Gap;
        }

        static float Move(Collider2D own, Collider2D[] colliders, int axis, float d, HashSet<(Collider2D, Collider2D)> touching)
        {
            if (own == null)
            {
                return d;
            }
            float[] a = own.Box();
            int across = 1 - axis;
            Collider2D by = null;
            foreach (Collider2D c in colliders.Where(c => !c.isTrigger && c.gameObject != own.gameObject))
            {
                float[] b = c.Box();
                if (a[across] < b[across + 2] - Gap && b[across] < a[across + 2] - Gap)
                {
                    if (d > 0f && b[axis] >= a[axis + 2] - Gap && b[axis] - a[axis + 2] <= d)
                    {
                        d = b[axis] - a[axis + 2];
                        by = c;
                    }
                    if (d < 0f && b[axis + 2] <= a[axis] + Gap && b[axis + 2] - a[axis] >= d)
                    {
                        d = b[axis + 2] - a[axis];
                        by = c;
                    }
                }
            }
            if (by != null)
            {
                touching.Add((own, by));
                touching.Add((by, own));
            }
            return d;
        }
    }
}
