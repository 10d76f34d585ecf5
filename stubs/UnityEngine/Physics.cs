// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts,
// the example host and the tests call. This file: axis-aligned 2D box physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds => new Bounds(transform.position, size);
    }

    /// <summary>A unit mesh: its bounds are the object's position and scale.</summary>
    public class MeshRenderer : Component
    {
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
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
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The first collider on the mask's layers that the box meets along its sweep.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 end = origin + direction * distance;
            var swept = new Bounds((origin + end) * 0.5f, new Vector3(size.x + Mathf.Abs(end.x - origin.x), size.y + Mathf.Abs(end.y - origin.y)));
            return new RaycastHit2D { collider = GameObject.Every<Collider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(swept, c.bounds, 0)) };
        }

        /// <summary>True when the boxes overlap by more than -slack on both axes.</summary>
        static bool Overlap(Bounds a, Bounds b, float slack)
        {
            for (int axis = 0; axis < 2; axis++)
                if (a.min[axis] >= b.max[axis] + slack || b.min[axis] >= a.max[axis] + slack) return false;
            return true;
        }

        /// <summary>
        /// Bodies fall and move, one axis at a time, and are pushed out of solid colliders without a
        /// body, losing their velocity into them; then new touches send the enter messages.
        /// </summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> all = GameObject.Every<Collider2D>();
            List<Collider2D> solids = all.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (Rigidbody2D body in GameObject.Every<Rigidbody2D>())
            {
                Collider2D box = body.GetComponent<Collider2D>();
                body.velocity += gravity * dt;
                for (int axis = 0; axis < 2; axis++)
                {
                    float step = body.velocity[axis] * dt;
                    Vector3 p = body.transform.position;
                    p[axis] += step;
                    body.transform.position = p;
                    if (box == null || box.isTrigger || step == 0) continue;
                    foreach (Collider2D solid in solids)
                        if (Overlap(box.bounds, solid.bounds, -0.0001f))
                        {
                            p[axis] += step > 0 ? solid.bounds.min[axis] - box.bounds.max[axis] : solid.bounds.max[axis] - box.bounds.min[axis];
                            body.transform.position = p;
                            Vector2 v = body.velocity;
                            v[axis] = 0;
                            body.velocity = v;
                        }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (a.gameObject == b.gameObject || !trigger && a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null
                        || !Overlap(a.bounds, b.bounds, trigger ? 0 : 0.01f)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (trigger)
                    {
                        Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            contacts = now;
        }
    }
}
