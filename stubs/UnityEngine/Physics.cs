// Stand-in for Unity's physics (UnityEngine): box triggers, a solid floor for the CharacterController,
// and OnTriggerEnter when an overlap begins. Bounds are world-space boxes; no rigid-body dynamics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only None and Below exist here; Unity's CollisionFlags also has Sides and Above.
    /// </summary>
    public enum CollisionFlags { None = 0, Below = 4 }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual (Vector3 center, Vector3 size) LocalBox => (Vector3.zero, Vector3.zero);

        /// <summary>World-space bounds (min, max) of the local box, rotation and scale of the parents included.</summary>
        internal (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                var (c, s) = LocalBox;
                Vector3 position = transform.position, scale = transform.lossyScale;
                Quaternion rotation = transform.rotation;
                var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                var max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var corner = c + new Vector3(s.x * ((i & 1) - 0.5f), s.y * (((i >> 1) & 1) - 0.5f), s.z * (((i >> 2) & 1) - 0.5f));
                    var p = position + rotation * Vector3.Scale(scale, corner);
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return (min, max);
            }
        }

        internal bool Active => enabled && gameObject.Running;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override (Vector3, Vector3) LocalBox => (center, size);
    }

    /// <summary>
    /// Without a LocalBox override its bounds shrink to a point, unlike Unity's CapsuleCollider,
    /// which has a radius and height.
    /// </summary>
    public class CapsuleCollider : Collider { }

    /// <summary>
    /// Nothing falls or moves by velocity, unlike Unity; it only marks its object as a mover for
    /// trigger tests.
    /// </summary>
    public class Rigidbody : Component { }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        private const float StepOffset = 0.3f;
        public bool isGrounded { get; private set; }
        internal override (Vector3, Vector3) LocalBox => (center, new Vector3(radius * 2, height, radius * 2));

        /// <summary>Moves; a move down stops on the top of a solid collider under the controller.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var before = Bounds;
            transform.position += motion;
            isGrounded = false;
            // An upward move never collides and a sideways move is never blocked, unlike Unity's
            // CharacterController, which stops against colliders in every direction.
            if (motion.y > 0) return CollisionFlags.None;
            var after = Bounds;
            float? floor = null;
            foreach (var solid in Physics.Solids())
            {
                var b = solid.Bounds;
                bool under = after.min.x < b.max.x && after.max.x > b.min.x && after.min.z < b.max.z && after.max.z > b.min.z;
                if (under && b.max.y <= before.min.y + StepOffset && b.max.y >= after.min.y && (floor == null || b.max.y > floor))
                    floor = b.max.y;
            }
            if (floor == null) return CollisionFlags.None;
            transform.position += new Vector3(0, floor.Value - after.min.y, 0);
            isGrounded = true;
            return CollisionFlags.Below;
        }
    }

    internal static class Physics
    {
        private static List<Collider> sSolids = new List<Collider>();

        internal static IEnumerable<Collider> Solids() => sSolids.Where(c => c.Active);

        /// <summary>Tests every moving collider against every trigger; OnTriggerEnter when an overlap begins.</summary>
        internal static void Refresh(List<GameObject> objects)
            => sSolids = objects.SelectMany(o => o.mComponents.OfType<Collider>()).Where(c => !c.isTrigger && !(c is CharacterController)).ToList();

        /// <summary>
        /// Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit.
        /// </summary>
        internal static void Step(List<GameObject> objects, HashSet<(Collider, Collider)> overlaps)
        {
            var colliders = objects.Where(o => o.Running).SelectMany(o => o.mComponents.OfType<Collider>()).Where(c => c.enabled).ToList();
            var triggers = colliders.Where(c => c.isTrigger).Select(c => (collider: c, bounds: c.Bounds)).ToList();
            var movers = colliders.Where(c => c is CharacterController || c.GetComponent<Rigidbody>() != null).ToList();
            var now = new List<(Collider, Collider)>();
            foreach (var mover in movers)
            {
                var a = mover.Bounds;
                foreach (var (trigger, b) in triggers)
                {
                    if (trigger == mover || Related(mover.transform, trigger.transform)) continue;
                    if (a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z)
                        now.Add((mover, trigger));
                }
            }
            // Messages go out in scene order, so a run repeats exactly.
            foreach (var pair in now.Where(p => !overlaps.Contains(p)).ToList())
            {
                if (!pair.Item1.Active || !pair.Item2.Active) continue;
                Send(pair.Item1, pair.Item2);
                Send(pair.Item2, pair.Item1);
            }
            overlaps.Clear();
            overlaps.UnionWith(now);
        }

        private static bool Related(Transform a, Transform b)
        {
            for (var t = a; t != null; t = t.parent) if (t == b) return true;
            for (var t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        private static void Send(Collider to, Collider other)
        {
            foreach (var mb in to.gameObject.mComponents.OfType<MonoBehaviour>().ToList())
                if (mb.enabled && to.gameObject.Running) Messages.Send(mb, "OnTriggerEnter", other);
        }
    }
}
