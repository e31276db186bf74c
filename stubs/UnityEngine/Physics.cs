// Stand-in for Unity's 2D physics: axis-aligned boxes, bodies that fall and stop on solid boxes,
// trigger enter and exit, Raycast and Cast. No rotation, friction or layer matrix.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 min => (Vector2)transform.position + offset + size * -0.5f;

        internal Vector2 max => (Vector2)transform.position + offset + size * 0.5f;

        // A solid box is one that no body of its own moves.
        internal bool solid => !isTrigger && gameObject.GetComponent<Rigidbody2D>() == null;

        internal bool Overlaps(Collider2D other) => min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct ContactFilter2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
    }

    public struct LayerMask
    {
        public static string[] names = new string[0];

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        public Vector2 position { get => transform.position; set => transform.position = value; }

        /// <summary>
        /// The filter is ignored: every non-trigger box of another object is tested, where Unity
        /// applies the filter's layers and trigger settings.
        /// </summary>
        public int Cast(Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
        {
            int count = 0;

            foreach (Collider2D own in gameObject.components.OfType<Collider2D>().Where(c => !c.isTrigger))
            {
                foreach (Collider2D other in Physics2D.Boxes().Where(c => !c.isTrigger && c.gameObject != gameObject))
                {
                    if (count < results.Length && Physics2D.Sweep(own.min, own.max, direction.normalized, distance, other, out results[count]))
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        internal void Move(Vector2 delta, List<Collider2D> boxes)
        {
            transform.position += (Vector3)delta;

            foreach (Collider2D own in gameObject.components.OfType<Collider2D>().Where(c => !c.isTrigger))
            {
                // Boxes with their own Rigidbody2D are not solid, so bodies pass through one
                // another here, where Unity makes them collide.
                foreach (Collider2D other in boxes.Where(c => c.solid && own.Overlaps(c)))
                {
                    transform.position += (Vector3)(delta.x > 0 ? new Vector2(other.min.x - own.max.x, 0)
                        : delta.x < 0 ? new Vector2(other.max.x - own.min.x, 0)
                        : delta.y > 0 ? new Vector2(0, other.min.y - own.max.y)
                        : new Vector2(0, other.max.y - own.min.y));
                    velocity = delta.x != 0 ? new Vector2(0, velocity.y) : new Vector2(velocity.x, 0);
                }
            }
        }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D nearest = default;

            foreach (Collider2D box in Boxes().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                if (Sweep(origin, origin, direction.normalized, distance, box, out RaycastHit2D hit) && (nearest.collider == null || hit.distance < nearest.distance))
                {
                    nearest = hit;
                }
            }

            return nearest;
        }

        internal static List<Collider2D> Boxes() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).ToList();

        /// <summary>
        /// Moves the box min..max along the unit direction up to distance and tells where it first meets the other box.
        /// </summary>
        internal static bool Sweep(Vector2 min, Vector2 max, Vector2 direction, float distance, Collider2D other, out RaycastHit2D hit)
        {
            (float enter, float exit) x = Slab(min.x, max.x, other.min.x, other.max.x, direction.x);
            (float enter, float exit) y = Slab(min.y, max.y, other.min.y, other.max.y, direction.y);
            float enter = Math.Max(x.enter, y.enter);
            float exit = Math.Min(x.exit, y.exit);
            hit = new RaycastHit2D
            {
                collider = other,
                distance = Math.Max(enter, 0),
                normal = x.enter > y.enter ? new Vector2(-Math.Sign(direction.x), 0) : new Vector2(0, -Math.Sign(direction.y)),
            };
            hit.point = (min + max) * 0.5f + direction * hit.distance;
            return enter < exit && exit > 0 && enter <= distance;
        }

        private static (float, float) Slab(float min, float max, float otherMin, float otherMax, float direction)
        {
            if (direction == 0)
            {
                return min < otherMax && otherMin < max ? (float.NegativeInfinity, float.PositiveInfinity) : (float.PositiveInfinity, float.NegativeInfinity);
            }

            float a = (otherMin - max) / direction;
            float b = (otherMax - min) / direction;
            return (Math.Min(a, b), Math.Max(a, b));
        }

        internal static void Step(float deltaTime)
        {
            List<Collider2D> boxes = Boxes();

            foreach (Rigidbody2D body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToArray())
            {
                body.velocity += Vector2.down * (9.81f * body.gravityScale * deltaTime);
                body.Move(new Vector2(body.velocity.x * deltaTime, 0), boxes);
                body.Move(new Vector2(0, body.velocity.y * deltaTime), boxes);
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();

            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Any overlapping pair with a trigger counts here, even with no Rigidbody2D on
                    // either, which Unity requires. Solid contacts get no OnCollisionEnter2D at
                    // all.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject && boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }

            foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToArray())
            {
                Tell(a, b, "OnTriggerEnter2D");
            }

            foreach ((Collider2D a, Collider2D b) in touching.Except(now).ToArray())
            {
                Tell(a, b, "OnTriggerExit2D");
            }

            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Tell(Collider2D a, Collider2D b, string message)
        {
            foreach (Component component in a.gameObject.components.ToArray().Where(Engine.Listens))
            {
                Engine.Send(component, message, b);
            }

            foreach (Component component in b.gameObject.components.ToArray().Where(Engine.Listens))
            {
                Engine.Send(component, message, a);
            }
        }
    }
}
