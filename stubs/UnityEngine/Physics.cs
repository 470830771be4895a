// Stand-in for the Unity engine (not Unity itself): taps cast against 3-D boxes, and a plain 2-D world of
// axis-aligned boxes where bodies fall, rest on solid boxes and pass through triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Taps reach Physics.Raycast, which uses only the ray's x and y; World2D.Step, run once a
    /// frame by the host, moves gravity bodies, rests them on solid boxes and sends collision and
    /// trigger messages through Host.Send. Unlike Unity, dynamic bodies pass through each other,
    /// and the constraints field is never read, so a frozen axis still falls.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>
    /// A 3-D box of the given size, scaled by the object's local scale and centred on it.
    /// </summary>
    public class Collider : Behaviour
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the first enabled collider of an active object whose box holds the ray's x and y.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            foreach (var c in Host.objects.SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled))
            {
                Vector3 p = c.transform.position, s = c.transform.localScale;
                // Unlike Unity, which casts along the ray's direction and reports the nearest hit,
                // this ignores direction and z and takes the first box in creation order that
                // holds the point.
                if (Math.Abs(ray.origin.x - p.x) <= Math.Abs(c.size.x * s.x) / 2 && Math.Abs(ray.origin.y - p.y) <= Math.Abs(c.size.y * s.y) / 2)
                {
                    hitInfo = new RaycastHit { collider = c };
                    return true;
                }
            }
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal float left { get { return transform.position.x - Math.Abs(size.x * transform.localScale.x) / 2; } }
        internal float right { get { return transform.position.x + Math.Abs(size.x * transform.localScale.x) / 2; } }
        internal float bottom { get { return transform.position.y - Math.Abs(size.y * transform.localScale.y) / 2; } }
        internal float top { get { return transform.position.y + Math.Abs(size.y * transform.localScale.y) / 2; } }

        internal bool Overlaps(BoxCollider2D o, float slack = 0f)
        {
            return left < o.right && o.left < right && bottom < o.top + slack && o.bottom < top + slack;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public RigidbodyConstraints2D constraints;
        public float gravityScale = 1f;
        internal float fallSpeed;
        internal List<BoxCollider2D> contacts = new List<BoxCollider2D>();
    }

    static class World2D
    {
        const float gravity = 9.81f;
        static Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)> overlaps = new Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)>();

        internal static void Reset() { overlaps.Clear(); }

        /// <summary>
        /// One step: bodies with gravity fall unless a tween moves them and rest on solid boxes without a
        /// body (OnCollisionStay2D each frame, OnCollisionExit2D on leaving); bodies pass through each
        /// other. Boxes that start or stop overlapping a trigger send OnTriggerEnter2D or
        /// OnTriggerExit2D to both objects.
        /// </summary>
        internal static void Step()
        {
            var boxes = Host.objects.SelectMany(g => g.components).OfType<BoxCollider2D>().Where(b => b.enabled).ToList();
            foreach (var body in Host.objects.Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null && r.gravityScale != 0).ToList())
            {
                var box = body.GetComponent<BoxCollider2D>();
                if (box == null || !box.enabled)
                    continue;
                bool lifted = iTween.Tweens(body.gameObject).Any(t => t.movesPosition);
                body.fallSpeed = lifted ? 0f : body.fallSpeed + gravity * body.gravityScale * Time.deltaTime;
                body.transform.position -= new Vector3(0, body.fallSpeed * Time.deltaTime, 0);
                var touching = boxes.Where(s => !s.isTrigger && s.GetComponent<Rigidbody2D>() == null && box.Overlaps(s, 0.01f)
                    && body.transform.position.y > s.top).ToList();
                foreach (var s in touching.Where(s => box.bottom < s.top))
                {
                    body.transform.position += new Vector3(0, s.top - box.bottom, 0);
                    body.fallSpeed = 0f;
                }
                foreach (var gone in body.contacts.Except(touching))
                    Collide(body, gone, "OnCollisionExit2D");
                // Only Stay and Exit are sent in this stub, while Unity also sends
                // OnCollisionEnter2D on first contact.
                foreach (var s in touching)
                    Collide(body, s, "OnCollisionStay2D");
                body.contacts = touching;
            }

            var now = new Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)
                        && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null))
                        now[(a.id, b.id)] = (a, b);
                }
            foreach (var (a, b) in now.Where(p => !overlaps.ContainsKey(p.Key)).Select(p => p.Value).ToList())
                Trigger(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in overlaps.Where(p => !now.ContainsKey(p.Key)).Select(p => p.Value).ToList())
                Trigger(a, b, "OnTriggerExit2D");
            overlaps = now;
        }

        static void Collide(Component a, Component b, string message)
        {
            Host.Send(a.gameObject, message, new Collision2D { gameObject = b.gameObject });
            Host.Send(b.gameObject, message, new Collision2D { gameObject = a.gameObject });
        }

        static void Trigger(Collider2D a, Collider2D b, string message)
        {
            Host.Send(a.gameObject, message, b);
            Host.Send(b.gameObject, message, a);
        }
    }
}
