// Engine stand-in: box colliders, layers, raycasts and trigger contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual (Vector2 min, Vector2 max) Box() => (transform.position, transform.position);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // The box is its size times its object's scale, centred on its position.
        internal override (Vector2 min, Vector2 max) Box()
        {
            Vector3 p = transform.position, s = transform.localScale;
            float halfX = Math.Abs(size.x * s.x) / 2, halfY = Math.Abs(size.y * s.y) / 2;
            return (new Vector2(p.x - halfX, p.y - halfY), new Vector2(p.x + halfX, p.y + halfY));
        }
    }

    public struct LayerMask
    {
        // Layer names stand for the project's settings: a name gets the next free layer when first used.
        static readonly List<string> names = new List<string> { "Default" };
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string name)
        {
            // A name not yet known gets a new layer here, unlike Unity, which returns -1 for an
            // undefined layer name.
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics2D
    {
        // The nearest collider along the ray whose layer is in the mask; one the ray starts inside is at distance 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D collider in Scene.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var (min, max) = collider.Box();
                float near = Entry(origin.x, direction.x, min.x, max.x, out float farX);
                float nearY = Entry(origin.y, direction.y, min.y, max.y, out float farY);
                near = Math.Max(Math.Max(near, nearY), 0);
                if (near <= Math.Min(farX, farY) && near <= distance && near < best.distance)
                {
                    best = new RaycastHit2D { collider = collider, distance = near };
                }
            }
            return best;
        }

        static float Entry(float origin, float direction, float min, float max, out float far)
        {
            if (direction == 0)
            {
                bool inside = origin >= min && origin <= max;
                far = inside ? float.PositiveInfinity : float.NegativeInfinity;
                return inside ? float.NegativeInfinity : float.PositiveInfinity;
            }
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            far = Math.Max(t1, t2);
            return Math.Min(t1, t2);
        }

        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var (aMin, aMax) = a.Box();
            var (bMin, bMax) = b.Box();
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;
        }

        // Enter on the first step two colliders overlap, Stay on each later one, Exit when they part,
        // sent to the scripts on both objects. Only pairs where a script listens are looked at.
        internal static void Step()
        {
            // Any overlap triggers here, with no trigger flag or Rigidbody2D needed, unlike Unity,
            // which sends trigger messages only when a trigger collider is involved and one side
            // has a Rigidbody2D.
            Collider2D[] all = Scene.Colliders().ToArray();
            var current = new HashSet<(Collider2D, Collider2D)>();
            var order = new List<(Collider2D, Collider2D)>();
            foreach (Collider2D a in all.Where(Listens))
            {
                foreach (Collider2D b in all)
                {
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if (current.Add(pair)) order.Add(pair);
                }
            }
            foreach (var (a, b) in order)
            {
                string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(a, b, message);
            }
            foreach (var (a, b) in contacts.Where(p => !current.Contains(p) && p.Item1 && p.Item2))
            {
                Send(a, b, "OnTriggerExit2D");
            }
            contacts = current;
        }

        static bool Listens(Collider2D c) =>
            c.gameObject.components.OfType<MonoBehaviour>().Any(m => MonoBehaviour.Message(m.GetType(), "OnTriggerEnter2D") != null
                || MonoBehaviour.Message(m.GetType(), "OnTriggerStay2D") != null);

        static void Send(Collider2D a, Collider2D b, string message)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) m.Send(message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) m.Send(message, a);
        }

        internal static void Clear() { contacts.Clear(); }
    }
}
