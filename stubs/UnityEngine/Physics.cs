// Stand-in for Unity's physics (UnityEngine): colliders, rigidbodies, raycasts and triggers. Plain: boxes from transforms, rays hit the pointer's object.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    public class Collider : Component
    {
        internal bool enabledField = true;
        public bool enabled { get => enabledField; set => enabledField = value; }
        public bool isTrigger;
        internal virtual Vector3 LocalSize => Vector3.one;
        internal virtual Vector3 LocalCenter => Vector3.zero;

        /// World axis-aligned box around the (rotated, scaled) collider box.
        public Bounds bounds
        {
            get
            {
                var t = transform;
                var s = Vector3.Scale(t.lossyScale, LocalSize);
                var r = t.rotation;
                Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
                float sx = Mathf.Abs(s.x), sy = Mathf.Abs(s.y), sz = Mathf.Abs(s.z);
                var size = new Vector3(
                    Mathf.Abs(ax.x) * sx + Mathf.Abs(ay.x) * sy + Mathf.Abs(az.x) * sz,
                    Mathf.Abs(ax.y) * sx + Mathf.Abs(ay.y) * sy + Mathf.Abs(az.y) * sz,
                    Mathf.Abs(ax.z) * sx + Mathf.Abs(ay.z) * sy + Mathf.Abs(az.z) * sz);
                return new Bounds(t.TransformPoint(LocalCenter), size);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize => size;
        internal override Vector3 LocalCenter => center;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;   // plain: no gravity is applied
        /// A mass of 1: a force acts over one frame, an impulse at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Force ? force * Host.FrameTime : force;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// Any ray hits the enabled collider of Host.pointerObject (if that is active).
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            var go = Host.pointerObject;
            if (go == null || !go.activeInHierarchy) return false;
            foreach (var c in go.GetComponents<Collider>())
                if (c.enabledField)
                {
                    hit = new RaycastHit { collider = c };
                    return true;
                }
            return false;
        }

        // ---- each frame: rigidbodies move by their velocity, triggers see new overlaps ----
        internal static void Step()
        {
            foreach (var c in Host.components.ToArray())
                if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic && rb.velocity != Vector3.zero && rb.go.activeInHierarchy && !rb.go.IsAsset)
                    rb.transform.position += rb.velocity * Time.deltaTime;

            var cols = new List<Collider>();
            foreach (var c in Host.components)
                if (c is Collider col && col.enabledField && !c.destroyed && c.go.activeInHierarchy && !c.go.IsAsset) cols.Add(col);
            var bounds = new Bounds[cols.Count];
            for (int i = 0; i < cols.Count; i++) bounds[i] = cols[i].bounds;
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            // Only pairs with a trigger can raise OnTriggerEnter: each trigger against every other collider, each pair once.
            for (int t = 0; t < cols.Count; t++)
                for (int o = 0; cols[t].isTrigger && o < cols.Count; o++)
                {
                    if (o == t || cols[o].isTrigger && o < t) continue;
                    int i = System.Math.Min(t, o), j = System.Math.Max(t, o);
                    var a = cols[i]; var b = cols[j];
                    // Boxes are tested as world axis-aligned bounds, not as the real rotated
                    // shapes that Unity tests.
                    if (a.go == b.go || !bounds[i].Intersects(bounds[j])) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
            // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit.
            foreach (var (a, b) in entered) { Message(a.go, b); Message(b.go, a); }
        }

        // Like Unity, trigger messages reach disabled scripts too.
        static void Message(GameObject go, Collider other)
        {
            if (!Object.Alive(go) || !Object.Alive(other)) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && Object.Alive(mb) && mb.awoken) Host.Send(c, "OnTriggerEnter", other);
        }

        internal static void ResetState() => touching.Clear();
    }
}
