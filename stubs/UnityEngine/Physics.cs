// Stand-in for Unity's physics: rigidbodies, colliders as world-space boxes (AABBs), raycasts, and the
// collision and trigger messages. Plain on purpose: bodies fall, are pushed out of what they overlap
// along the axis of least penetration, rest on what is under them (with Unity's default friction on
// their horizontal speed) and sleep when still; nothing rotates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        // Unity's fixed timestep: AddForce (ForceMode.Force) changes the velocity by force * 0.02 / mass.
        internal const float ForceStep = 0.02f;
        // Unity 4 puts a body to sleep once it has moved slower than this for a while.
        internal const float SleepVelocity = 0.14f;
        internal const float SleepDelay = 0.4f;

        bool kinematic;
        bool gravity = true;
        float bodyMass = 1f;
        [NonSerialized] internal Vector3 currentVelocity;
        [NonSerialized] internal Vector3 pendingForce;
        [NonSerialized] internal float slowTime;

        public Vector3 velocity
        {
            get { return currentVelocity; }
            set
            {
                currentVelocity = value;
                slowTime = 0f;
            }
        }

        // A kinematic body is moved by its transform only: no gravity, forces or push-out.
        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                if (value && !kinematic)
                {
                    currentVelocity = Vector3.zero;
                    pendingForce = Vector3.zero;
                }
                kinematic = value;
                slowTime = 0f;
            }
        }

        public bool useGravity
        {
            get { return gravity; }
            set { gravity = value; }
        }

        public float mass
        {
            get { return bodyMass; }
            set { bodyMass = value > 0f ? value : 1e-7f; }
        }

        // Applied at the next physics step, as in Unity; ignored on a kinematic body.
        public void AddForce(Vector3 force)
        {
            if (kinematic)
                return;
            pendingForce += force;
            slowTime = 0f;
        }

        public bool IsSleeping()
        {
            return slowTime >= SleepDelay;
        }
    }

    public class Collider : Component
    {
        bool isEnabled = true;

        public Collider()
        {
            Physics.Register(this);
        }

        public bool isTrigger;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        // The world-space box around the collider; an empty box at the object's position if it has no shape.
        public Bounds bounds
        {
            get
            {
                Bounds world;
                if (isEnabled && TryWorldBounds(out world))
                    return world;
                return new Bounds(transform.position, Vector3.zero);
            }
        }

        // The rigidbody on this object or on its nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        // The collider's box in its own space; false when it has no shape.
        internal virtual bool TryLocalBounds(out Bounds local)
        {
            local = new Bounds();
            return false;
        }

        // The world box around a local box: exact for any position, rotation and scale of the hierarchy.
        internal virtual Bounds ToWorld(Bounds local)
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(local.center);
            Vector3 e = local.extents;
            Vector3 ax = t.TransformPoint(local.center + new Vector3(e.x, 0f, 0f)) - c;
            Vector3 ay = t.TransformPoint(local.center + new Vector3(0f, e.y, 0f)) - c;
            Vector3 az = t.TransformPoint(local.center + new Vector3(0f, 0f, e.z)) - c;
            Vector3 half = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(c, half * 2f);
        }

        // The last world box, kept while the shape and the transforms above it have not changed
        // (raycasts ask for it many times a frame).
        struct Link
        {
            public Transform Transform;
            public Vector3 Position;
            public Quaternion Rotation;
            public Vector3 Scale;
        }

        [NonSerialized] Bounds cachedLocal;
        [NonSerialized] Bounds cachedWorld;
        [NonSerialized] Link[] chain;
        [NonSerialized] int chainLength;

        internal bool TryWorldBounds(out Bounds world)
        {
            Bounds local;
            if (!TryLocalBounds(out local))
            {
                world = new Bounds();
                return false;
            }
            if (chain != null && Same(local, cachedLocal) && ChainUnchanged())
            {
                world = cachedWorld;
                return true;
            }
            world = ToWorld(local);
            cachedLocal = local;
            cachedWorld = world;
            int length = 0;
            for (Transform t = transform; t != null; t = t.parent)
                length++;
            if (chain == null || chain.Length < length)
                chain = new Link[length];
            chainLength = 0;
            for (Transform t = transform; t != null; t = t.parent)
                chain[chainLength++] = new Link { Transform = t, Position = t.localPosition, Rotation = t.localRotation, Scale = t.localScale };
            return true;
        }

        bool ChainUnchanged()
        {
            // a component's transform never changes, so the walk starts from the one kept
            int k = 0;
            for (Transform t = chain[0].Transform; !ReferenceEquals(t, null); t = t.parent, k++)
            {
                if (k >= chainLength || !ReferenceEquals(chain[k].Transform, t))
                    return false;
                Vector3 p = t.localPosition, s = chain[k].Position;
                if (p.x != s.x || p.y != s.y || p.z != s.z)
                    return false;
                Quaternion q = t.localRotation, r = chain[k].Rotation;
                if (q.x != r.x || q.y != r.y || q.z != r.z || q.w != r.w)
                    return false;
                p = t.localScale;
                s = chain[k].Scale;
                if (p.x != s.x || p.y != s.y || p.z != s.z)
                    return false;
            }
            return k == chainLength;
        }

        static bool Same(Bounds a, Bounds b)
        {
            return a.center.x == b.center.x && a.center.y == b.center.y && a.center.z == b.center.z
                && a.size.x == b.size.x && a.size.y == b.size.y && a.size.z == b.size.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool TryLocalBounds(out Bounds local)
        {
            local = new Bounds(center, size);
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool TryLocalBounds(out Bounds local)
        {
            float d = 2f * radius;
            local = new Bounds(center, new Vector3(d, d, d));
            return true;
        }

        // The radius grows with the largest scale axis, as in Unity.
        internal override Bounds ToWorld(Bounds local)
        {
            Vector3 s = transform.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Bounds(transform.TransformPoint(local.center), local.size * scale);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        // 0 = X, 1 = Y, 2 = Z
        public int direction = 1;

        internal override bool TryLocalBounds(out Bounds local)
        {
            float d = 2f * radius;
            float length = Math.Max(height, d);
            Vector3 size = direction == 0 ? new Vector3(length, d, d) : direction == 2 ? new Vector3(d, d, length) : new Vector3(d, length, d);
            local = new Bounds(center, size);
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        Mesh mesh;
        bool meshSet;

        public bool convex;

        // Until a mesh is set, the collider uses the MeshFilter's, as Unity does when it is added.
        public Mesh sharedMesh
        {
            get
            {
                if (!meshSet)
                {
                    MeshFilter filter = gameObject.GetComponent<MeshFilter>();
                    return filter != null ? filter.sharedMesh : null;
                }
                return mesh;
            }
            set
            {
                mesh = value;
                meshSet = true;
            }
        }

        internal override bool TryLocalBounds(out Bounds local)
        {
            Mesh m = meshSet ? mesh : sharedMesh;
            if (ReferenceEquals(m, null) || m.destroyed)
            {
                local = new Bounds();
                return false;
            }
            local = m.bounds;
            return local.size.x != 0f || local.size.y != 0f || local.size.z != 0f;
        }
    }

    public class Collision
    {
        internal Collision(Collider collider, Rigidbody rigidbody, Vector3 relativeVelocity)
        {
            this.collider = collider;
            this.rigidbody = rigidbody;
            this.relativeVelocity = relativeVelocity;
        }

        // What was hit: the collider, and its rigidbody if it has one.
        public Collider collider { get; private set; }
        public Rigidbody rigidbody { get; private set; }
        public Vector3 relativeVelocity { get; private set; }

        // As in Unity: the rigidbody's object if the other side has one, otherwise the collider's.
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
    }

    public struct RaycastHit
    {
        Collider hitCollider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            hitCollider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider collider { get { return hitCollider; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
    }

    public static class Physics
    {
        // Unity's default raycast mask: every layer but 2 (Ignore Raycast).
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Boxes closer than this count as touching, so a body resting on a tile stays in contact.
        const float ContactSlop = 0.005f;
        const int PushPasses = 4;
        // Unity's default friction (0.6), applied to a body's horizontal speed while it stands on something.
        const float Friction = 0.6f;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static readonly bool[] ignored = new bool[32 * 32];
        static List<Contact> contacts = new List<Contact>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
                throw new ArgumentException("Layer numbers must be between 0 and 31");
            ignored[layer1 * 32 + layer2] = ignore;
            ignored[layer2 * 32 + layer1] = ignore;
        }

        static bool Ignored(int layer1, int layer2)
        {
            return ignored[(layer1 & 31) * 32 + (layer2 & 31)];
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        // The nearest collider along the ray, triggers included. As in Unity, a collider that the ray
        // starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
                return false;
            bool found = false;
            float nearest = distance;
            List<Collider> colliders = registry;
            int dropped = 0;
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider c = colliders[i];
                if (!Live(c))
                {
                    dropped++;
                    continue;
                }
                if (!c.enabled || (layerMask & (1 << c.owner.layer)) == 0)
                    continue;
                Bounds box;
                if (!c.TryWorldBounds(out box))
                    continue;
                float t;
                int axis;
                if (!Enter(origin, dir, box, out t, out axis) || t > nearest || (found && t == nearest))
                    continue;
                Vector3 normal = Vector3.zero;
                if (axis == 0)
                    normal.x = dir.x > 0f ? -1f : 1f;
                else if (axis == 1)
                    normal.y = dir.y > 0f ? -1f : 1f;
                else
                    normal.z = dir.z > 0f ? -1f : 1f;
                hitInfo = new RaycastHit(c, origin + dir * t, normal, t);
                nearest = t;
                found = true;
            }
            if (dropped > 0)
                LiveColliders();
            return found;
        }

        // Every collider made, in creation order (Engine.All copies the scene's lists on each call, too
        // slow for hundreds of raycasts a frame). Colliders of assets, destroyed objects or none are dropped.
        static readonly List<Collider> registry = new List<Collider>();

        internal static void Register(Collider c)
        {
            registry.Add(c);
        }

        static bool Live(Collider c)
        {
            GameObject g = c.owner;
            return !c.destroyed && !ReferenceEquals(g, null) && g.IsLive;
        }

        static List<Collider> LiveColliders()
        {
            registry.RemoveAll(c => !Live(c));
            return registry;
        }

        // Where a ray from outside enters the box (slab test); false if it misses or starts inside.
        static bool Enter(Vector3 origin, Vector3 dir, Bounds box, out float enter, out int axis)
        {
            enter = float.NegativeInfinity;
            axis = -1;
            float exit = float.PositiveInfinity;
            if (!Slab(origin.x, dir.x, box.center.x, box.size.x * 0.5f, 0, ref enter, ref exit, ref axis)
                || !Slab(origin.y, dir.y, box.center.y, box.size.y * 0.5f, 1, ref enter, ref exit, ref axis)
                || !Slab(origin.z, dir.z, box.center.z, box.size.z * 0.5f, 2, ref enter, ref exit, ref axis))
                return false;
            return axis >= 0 && enter >= 0f && enter <= exit;
        }

        static bool Slab(float o, float d, float center, float half, int i, ref float enter, ref float exit, ref int axis)
        {
            float a = center - half, b = center + half;
            if (d == 0f)
                return o >= a && o <= b;
            float t0 = (a - o) / d, t1 = (b - o) / d;
            if (t0 > t1)
            {
                float swap = t0;
                t0 = t1;
                t1 = swap;
            }
            if (t0 > enter)
            {
                enter = t0;
                axis = i;
            }
            if (t1 < exit)
                exit = t1;
            return enter <= exit;
        }

        static float Get(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        static Vector3 Unit(int axis, float sign)
        {
            return axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
        }

        static bool Dynamic(Rigidbody body)
        {
            return body != null && !body.isKinematic;
        }

        // One physics step: called by the engine once per frame, before Update. Nothing moves at dt 0.
        internal static void Step(float dt)
        {
            if (dt <= 0f)
                return;

            List<Rigidbody> bodies = Engine.All<Rigidbody>().ToList();
            foreach (Rigidbody body in bodies)
                Integrate(body, dt);

            // The colliders that take part, with their bodies and world boxes.
            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> owners = new List<Rigidbody>();
            List<Bounds> boxes = new List<Bounds>();
            foreach (Collider c in LiveColliders())
            {
                Bounds box;
                if (!c.enabled || !c.TryWorldBounds(out box))
                    continue;
                colliders.Add(c);
                owners.Add(c.attachedRigidbody);
                boxes.Add(box);
            }

            HashSet<Rigidbody> grounded = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);
            for (int pass = 0; pass < PushPasses; pass++)
                if (!PushOut(colliders, owners, boxes, grounded))
                    break;

            foreach (Rigidbody body in bodies)
            {
                if (body.isKinematic)
                {
                    body.slowTime += dt;
                    continue;
                }
                Vector3 v = body.currentVelocity;
                if (grounded.Contains(body))
                {
                    float speed = (float)Math.Sqrt(v.x * v.x + v.z * v.z);
                    float slowed = Math.Max(0f, speed - Friction * Math.Abs(gravity.y) * dt);
                    if (speed > 0f)
                    {
                        float keep = slowed / speed;
                        v = new Vector3(v.x * keep, v.y, v.z * keep);
                        body.currentVelocity = v;
                    }
                }
                bool still = v.sqrMagnitude < Rigidbody.SleepVelocity * Rigidbody.SleepVelocity;
                body.slowTime = still ? body.slowTime + dt : 0f;
            }

            SendMessages(FindContacts(colliders, owners, boxes));
        }

        static void Integrate(Rigidbody body, float dt)
        {
            if (body.isKinematic)
            {
                body.pendingForce = Vector3.zero;
                return;
            }
            Vector3 v = body.currentVelocity + body.pendingForce * (Rigidbody.ForceStep / body.mass);
            body.pendingForce = Vector3.zero;
            if (body.useGravity)
                v += gravity * dt;
            body.currentVelocity = v;
            if (v.sqrMagnitude > 0f)
                body.transform.position += v * dt;
        }

        // Pushes every moving body out of the solid colliders it overlaps; true if anything moved.
        static bool PushOut(List<Collider> colliders, List<Rigidbody> owners, List<Bounds> boxes, HashSet<Rigidbody> grounded)
        {
            bool moved = false;
            for (int i = 0; i < colliders.Count; i++)
            {
                Rigidbody body = owners[i];
                if (!Dynamic(body) || colliders[i].isTrigger)
                    continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Rigidbody other = owners[j];
                    if (j == i || colliders[j].isTrigger || ReferenceEquals(other, body)
                        || Ignored(colliders[i].gameObject.layer, colliders[j].gameObject.layer))
                        continue;
                    int axis;
                    float push;
                    if (!Penetration(boxes[i], boxes[j], out axis, out push))
                        continue;
                    // Two moving bodies share the push; anything else does not move.
                    bool shared = Dynamic(other);
                    float mine = shared ? push * 0.5f : push;
                    Move(body, Unit(axis, 1f) * mine, colliders, owners, boxes);
                    StopInto(body, axis, Math.Sign(push));
                    if (axis == 1 && push > 0f)
                        grounded.Add(body);
                    if (shared)
                    {
                        Move(other, Unit(axis, 1f) * (mine - push), colliders, owners, boxes);
                        StopInto(other, axis, -Math.Sign(push));
                        if (axis == 1 && push < 0f)
                            grounded.Add(other);
                    }
                    moved = true;
                }
            }
            return moved;
        }

        // The smallest signed move of box a along one axis that takes it out of box b.
        static bool Penetration(Bounds a, Bounds b, out int axis, out float push)
        {
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            axis = -1;
            push = 0f;
            float best = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float up = Get(b1, i) - Get(a0, i);
                float down = Get(a1, i) - Get(b0, i);
                if (up <= 0f || down <= 0f)
                    return false;
                if (up < best)
                {
                    best = up;
                    axis = i;
                    push = up;
                }
                if (down < best)
                {
                    best = down;
                    axis = i;
                    push = -down;
                }
            }
            return true;
        }

        static void Move(Rigidbody body, Vector3 delta, List<Collider> colliders, List<Rigidbody> owners, List<Bounds> boxes)
        {
            body.transform.position += delta;
            for (int k = 0; k < colliders.Count; k++)
                if (ReferenceEquals(owners[k], body))
                {
                    Bounds b = boxes[k];
                    b.center += delta;
                    boxes[k] = b;
                }
        }

        // Stops the body's motion into what it was pushed out of (sign: the push direction).
        static void StopInto(Rigidbody body, int axis, int sign)
        {
            Vector3 v = body.currentVelocity;
            if (axis == 0 && v.x * sign < 0f)
                v.x = 0f;
            else if (axis == 1 && v.y * sign < 0f)
                v.y = 0f;
            else if (axis == 2 && v.z * sign < 0f)
                v.z = 0f;
            body.currentVelocity = v;
        }

        struct Contact
        {
            public Collider A;
            public Collider B;
            public bool Trigger;
        }

        // Pairs in contact now: a solid pair needs a moving body on one side and counts while the boxes
        // touch; a trigger pair needs a rigidbody on one side and counts while the boxes overlap.
        static List<Contact> FindContacts(List<Collider> colliders, List<Rigidbody> owners, List<Bounds> boxes)
        {
            List<Contact> found = new List<Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Rigidbody body = owners[i];
                if (body == null)
                    continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Rigidbody other = owners[j];
                    // each pair once: a pair of two bodies is taken from its lower index
                    if (j == i || (other != null && j < i) || ReferenceEquals(other, body)
                        || Ignored(colliders[i].gameObject.layer, colliders[j].gameObject.layer))
                        continue;
                    bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                    if (!trigger && !Dynamic(body) && !Dynamic(other))
                        continue;
                    if (!Touching(boxes[i], boxes[j], trigger ? 0f : ContactSlop))
                        continue;
                    found.Add(new Contact { A = colliders[i], B = colliders[j], Trigger = trigger });
                }
            }
            return found;
        }

        static bool Touching(Bounds a, Bounds b, float slop)
        {
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            return a0.x <= b1.x + slop && b0.x <= a1.x + slop
                && a0.y <= b1.y + slop && b0.y <= a1.y + slop
                && a0.z <= b1.z + slop && b0.z <= a1.z + slop;
        }

        struct PairKey : IEquatable<PairKey>
        {
            readonly Collider a;
            readonly Collider b;
            readonly bool trigger;

            public PairKey(Contact c)
            {
                a = c.A;
                b = c.B;
                trigger = c.Trigger;
            }

            public bool Equals(PairKey other)
            {
                return trigger == other.trigger
                    && ((ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a)));
            }

            public override bool Equals(object obj) { return obj is PairKey && Equals((PairKey)obj); }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b) ^ (trigger ? 1 : 0);
            }
        }

        // Exit for the pairs that stopped touching (not for those whose collider went away, as in Unity),
        // then Enter for new pairs and Stay for the others, to the scripts on both sides.
        static void SendMessages(List<Contact> now)
        {
            List<Contact> before = contacts;
            contacts = now;
            HashSet<PairKey> current = new HashSet<PairKey>(now.Select(c => new PairKey(c)));
            HashSet<PairKey> previous = new HashSet<PairKey>(before.Select(c => new PairKey(c)));

            foreach (Contact c in before)
                if (!current.Contains(new PairKey(c)) && Present(c.A) && Present(c.B))
                    Send(c, c.Trigger ? "OnTriggerExit" : "OnCollisionExit");
            foreach (Contact c in now)
            {
                bool old = previous.Contains(new PairKey(c));
                if (c.Trigger)
                    Send(c, old ? "OnTriggerStay" : "OnTriggerEnter");
                else
                    Send(c, old ? "OnCollisionStay" : "OnCollisionEnter");
            }
        }

        static bool Present(Collider c)
        {
            return c != null && c.enabled && c.gameObject.IsLive;
        }

        static void Send(Contact c, string method)
        {
            SendTo(c.A, c.B, method, c.Trigger);
            SendTo(c.B, c.A, method, c.Trigger);
        }

        // To the scripts on the receiving collider's object and, if different, on its rigidbody's object.
        static void SendTo(Collider receiver, Collider other, string method, bool trigger)
        {
            if (receiver == null || other == null)
                return;
            Rigidbody body = receiver.attachedRigidbody;
            object arg = other;
            if (!trigger)
            {
                Rigidbody otherBody = other.attachedRigidbody;
                Vector3 mine = body != null ? body.velocity : Vector3.zero;
                Vector3 theirs = otherBody != null ? otherBody.velocity : Vector3.zero;
                arg = new Collision(other, otherBody, mine - theirs);
            }
            Engine.Send(receiver.gameObject, method, arg);
            if (body != null && body.gameObject != receiver.gameObject)
                Engine.Send(body.gameObject, method, arg);
        }
    }
}
