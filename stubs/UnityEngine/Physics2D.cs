// A stand-in for the Unity engine, written for this project; it is not a rebuild of Unity.
// 2D physics on boxes that don't turn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A box of the given size, centred on its transform's position.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = Vector2.one;
        public bool isTrigger;

        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    /// <summary>Mass 1; gravity times gravityScale; it moves its transform each physics step.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        Vector2 force;

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        internal void Move()
        {
            velocity += (Physics2D.gravity * gravityScale + force) * Time.fixedDeltaTime;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        public static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear()
        {
            touching.Clear();
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
        }

        /// <summary>
        /// Moves the bodies; a falling non-trigger body that overlaps a non-trigger collider without a body,
        /// from above its top, comes to rest on that top. Then OnTriggerEnter2D goes to both objects of each
        /// pair, one at least a trigger, that starts to overlap.
        /// </summary>
        internal static void Step()
        {
            List<Collider2D> colliders = new List<Collider2D>(Object.FindObjectsOfType<Collider2D>());
            List<Collider2D> ground = colliders.FindAll(each => !each.isTrigger && each.GetComponent<Rigidbody2D>() == null);
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Move();
                Collider2D own = body.GetComponent<Collider2D>();
                if (own == null || own.isTrigger || body.velocity.y > 0)
                {
                    continue;
                }
                foreach (Collider2D floor in ground)
                {
                    if (Overlap(own.bounds, floor.bounds) && own.bounds.center.y >= floor.bounds.max.y)
                    {
                        body.transform.position += new Vector3(0, floor.bounds.max.y - own.bounds.min.y, 0);
                        body.velocity = Vector2.zero;
                    }
                }
            }
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Overlap(colliders[i].bounds, colliders[j].bounds))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!touching.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    foreach (Component component in a.gameObject.components.ToArray())
                    {
                        Engine.Send(component, "OnTriggerEnter2D", b);
                    }
                    foreach (Component component in b.gameObject.components.ToArray())
                    {
                        Engine.Send(component, "OnTriggerEnter2D", a);
                    }
                }
            }
            touching = new HashSet<(Collider2D, Collider2D)>(now);
        }

        /// <summary>The nearest collider on the mask's layers that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            float nearestDistance = distance;
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds box = collider.bounds;
                float enter = 0, leave = nearestDistance;
                bool miss = false;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float min = axis == 0 ? box.min.x : box.min.y, max = axis == 0 ? box.max.x : box.max.y;
                    if (d == 0)
                    {
                        miss |= o < min || o > max;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    enter = System.MathF.Max(enter, System.MathF.Min(t1, t2));
                    leave = System.MathF.Min(leave, System.MathF.Max(t1, t2));
                }
                if (!miss && enter <= leave)
                {
                    nearestDistance = enter;
                    nearest = new RaycastHit2D { collider = collider, point = origin + direction * enter };
                }
            }
            return nearest;
        }
    }
}
