// Stand-in for Unity's 2D physics (UnityEngine.Physics2D, Rigidbody2D, Collider2D, BoxCollider2D,
// Collision2D, ContactFilter2D, RaycastHit2D, LayerMask, joints); see README. Plain behaviour:
// axis-aligned boxes, gravity, push-out without bounce or slide, contact and trigger messages,
// raycasts. No rotation physics; joints are data only. Written from the callers, not copied.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum RigidbodyInterpolation2D
    {
        Interpolate = 1
    }

    /// <summary>
    /// A set of layers as bits; layer names come from the host (Engine.SetLayer).
    /// </summary>
    public struct LayerMask
    {
        internal static string[] layerNames = CreateLayerNames();

        static string[] CreateLayerNames()
        {
            // Unity's built-in layers.
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { value = intVal };
        }

        /// <summary>
        /// The name of a layer, or "" when the layer has none.
        /// </summary>
        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= layerNames.Length)
                return "";
            return layerNames[layer] ?? "";
        }

        /// <summary>
        /// The index of the named layer, or -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            for (int i = 0; i < layerNames.Length; i++)
            {
                if (layerNames[i] == layerName)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// A mask with the bit of each named layer; unknown names add nothing.
        /// </summary>
        public static int GetMask(params string[] names)
        {
            int mask = 0;
            if (names == null)
                return mask;
            foreach (string name in names)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }

    public class Rigidbody2D : Component
    {
        internal Vector2 pendingForce;
        // Velocity after gravity and forces, before the push-out, for Collision2D.relativeVelocity.
        internal Vector2 stepVelocity;
        internal bool movedThisStep;

        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }

        /// <summary>
        /// The body's angle in degrees about z, read from and written to its transform.
        /// </summary>
        public float rotation
        {
            get
            {
                return transform.eulerAngles.z;
            }
            set
            {
                transform.rotation = Quaternion.AngleAxis(value, Vector3.forward);
            }
        }

        /// <summary>
        /// velocity += force / mass * step on the next physics step.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            pendingForce += force;
        }

        /// <summary>
        /// A dynamic (not kinematic) body that is free to move (not held by a joint).
        /// </summary>
        internal bool Moves
        {
            get
            {
                return !isKinematic && !HeldByJoint;
            }
        }

        /// <summary>
        /// Joints are not simulated: a body with an enabled joint stays where it is placed.
        /// </summary>
        internal bool HeldByJoint
        {
            get
            {
                foreach (Joint2D joint in gameObject.GetComponents<Joint2D>())
                {
                    if (joint.enabled)
                        return true;
                }
                return false;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        /// <summary>
        /// The nearest Rigidbody2D on this object or one of its parents.
        /// </summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                Transform current = transform;
                while (current != null)
                {
                    Rigidbody2D body = current.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                    current = current.parent;
                }
                return null;
            }
        }

        /// <summary>
        /// True while another collider that the filter lets through overlaps this one or lies
        /// within 0.01 of it.
        /// </summary>
        public bool IsTouching(ContactFilter2D contactFilter)
        {
            return Physics2D.Touching(this, null) > 0;
        }

        /// <summary>
        /// Fills results with the colliders the filter lets through that overlap or touch this one;
        /// returns how many were written.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            if (results == null)
                return 0;
            return Physics2D.Touching(this, results);
        }

        /// <summary>
        /// The world box; false when the collider has no shape.
        /// </summary>
        internal virtual bool GetBox(out Vector2 min, out Vector2 max)
        {
            min = transform.position;
            max = min;
            return false;
        }

        /// <summary>
        /// Alive, enabled and on an active object.
        /// </summary>
        internal bool InPhysics
        {
            get
            {
                return this != null && enabled && gameObject.activeInHierarchy;
            }
        }
    }

    /// <summary>
    /// An axis-aligned box of size times the transform's lossy scale around the transform's
    /// position; rotation is ignored.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 center = transform.TransformPoint(Vector3.zero);
            Vector3 scale = transform.lossyScale;
            float halfX = Mathf.Abs(size.x * scale.x) / 2f;
            float halfY = Mathf.Abs(size.y * scale.y) / 2f;
            min = new Vector2(center.x - halfX, center.y - halfY);
            max = new Vector2(center.x + halfX, center.y + halfY);
            return true;
        }
    }

    /// <summary>
    /// A contact as seen by one object: collider, gameObject, transform and rigidbody are the
    /// other side's; otherCollider and otherRigidbody are this side's.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }

        public GameObject gameObject
        {
            get
            {
                // Reference tests: a destroyed other side still names its object.
                if (!ReferenceEquals(rigidbody, null))
                    return rigidbody.gameObject;
                return ReferenceEquals(collider, null) ? null : collider.gameObject;
            }
        }

        public Transform transform
        {
            get
            {
                GameObject target = gameObject;
                return ReferenceEquals(target, null) ? null : target.transform;
            }
        }
    }

    /// <summary>
    /// Only the default filter is used: it leaves triggers out and takes every layer.
    /// </summary>
    public struct ContactFilter2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
    }

    /// <summary>
    /// Joints are data only; an enabled joint keeps its body in place.
    /// </summary>
    public class Joint2D : Behaviour
    {
    }

    public class HingeJoint2D : Joint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
    }

    public class SliderJoint2D : Joint2D
    {
        public bool useMotor { get; set; }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // Two colliders touch while they overlap or lie within this distance.
        internal const float ContactDistance = 0.01f;
        // Overlaps smaller than this are taken as resting contact, not as overlap.
        const float Skin = 0.0001f;
        const int MaxSubsteps = 100;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        static List<Pair> contacts = new List<Pair>();
        static List<Pair> triggers = new List<Pair>();

        struct Pair
        {
            public Collider2D a;
            public Collider2D b;
            // The bodies when the pair was found, so a destroyed side still has one.
            public Rigidbody2D bodyA;
            public Rigidbody2D bodyB;

            public Pair(Collider2D a, Collider2D b, Rigidbody2D bodyA, Rigidbody2D bodyB)
            {
                this.a = a;
                this.b = b;
                this.bodyA = bodyA;
                this.bodyB = bodyB;
            }
        }

        sealed class PairComparer : IEqualityComparer<Pair>
        {
            public static readonly PairComparer Instance = new PairComparer();

            public bool Equals(Pair x, Pair y)
            {
                return (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b))
                    || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
            }

            public int GetHashCode(Pair p)
            {
                return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
            }
        }

        /// <summary>
        /// The nearest collider in layerMask on the ray (triggers included); a ray starting inside
        /// a collider hits it at the start. The direction need not be normalized.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = new RaycastHit2D();
            float length = direction.magnitude;
            if (length < 1e-9f || distance < 0f)
                return best;
            Vector2 dir = direction / length;
            float bestDistance = float.PositiveInfinity;

            foreach (Collider2D collider in LiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                if (!collider.GetBox(out Vector2 min, out Vector2 max) || !RayBox(origin, dir, min, max, out float enter))
                    continue;
                // A ray that starts inside (or on the edge of) the box hits it at the start.
                float hitDistance = Mathf.Max(enter, 0f);
                if (hitDistance > distance || hitDistance >= bestDistance)
                    continue;
                bestDistance = hitDistance;
                best.collider = collider;
                best.point = origin + dir * hitDistance;
            }
            return best;
        }

        /// <summary>
        /// One physics step: moves the bodies, pushes them out of solids, then sends the collision
        /// and trigger messages. The engine loop calls it once per fixed step.
        /// </summary>
        public static void Simulate(float step)
        {
            List<Collider2D> colliders = LiveColliders();
            List<Rigidbody2D> owners = new List<Rigidbody2D>(colliders.Count);
            foreach (Collider2D collider in colliders)
            {
                owners.Add(collider.attachedRigidbody);
            }

            foreach (Rigidbody2D body in UnityEngine.Object.FindObjectsOfType<Rigidbody2D>())
            {
                Vector2 force = body.pendingForce;
                body.pendingForce = Vector2.zero;
                body.movedThisStep = false;
                body.stepVelocity = body.velocity;

                if (body.isKinematic)
                {
                    // Kinematic bodies follow their velocity and nothing else.
                    if (body.velocity != Vector2.zero)
                        Translate(body.transform, body.velocity * step);
                    continue;
                }

                List<Collider2D> own = new List<Collider2D>();
                for (int i = 0; i < colliders.Count; i++)
                {
                    if (ReferenceEquals(owners[i], body))
                        own.Add(colliders[i]);
                }
                if (own.Count == 0 || body.HeldByJoint)
                    continue;

                body.velocity += gravity * body.gravityScale * step + force / body.mass * step;
                body.stepVelocity = body.velocity;
                body.movedThisStep = true;
                Move(body, own, colliders, owners, step);
            }

            UpdateContacts(colliders, owners);
        }

        /// <summary>
        /// Moves the body by its velocity in short parts so it cannot pass through thin solids;
        /// any push-out stops it.
        /// </summary>
        static void Move(Rigidbody2D body, List<Collider2D> own, List<Collider2D> colliders, List<Rigidbody2D> owners, float step)
        {
            List<Collider2D> obstacles = new List<Collider2D>();
            float smallest = float.PositiveInfinity;
            for (int i = 0; i < colliders.Count; i++)
            {
                if (IsObstacle(colliders[i], owners[i], body))
                {
                    obstacles.Add(colliders[i]);
                    smallest = Mathf.Min(smallest, SmallestHalf(colliders[i]));
                }
            }
            List<Collider2D> solids = new List<Collider2D>();
            foreach (Collider2D mine in own)
            {
                if (!mine.isTrigger)
                {
                    solids.Add(mine);
                    smallest = Mathf.Min(smallest, SmallestHalf(mine));
                }
            }

            Vector2 delta = body.velocity * step;
            float part = Mathf.Max(smallest / 2f, 0.005f);
            int count = 1;
            if (solids.Count > 0 && obstacles.Count > 0)
                count = Mathf.Clamp(Mathf.CeilToInt(delta.magnitude / part), 1, MaxSubsteps);

            for (int i = 0; i < count; i++)
            {
                Translate(body.transform, delta / count);
                if (PushOut(body, solids, obstacles))
                {
                    // No bounce and no slide.
                    body.velocity = Vector2.zero;
                    break;
                }
            }
        }

        /// <summary>
        /// Solid colliders that push a moving body: those of other bodies that are not free
        /// dynamic ones, and those with no body.
        /// </summary>
        static bool IsObstacle(Collider2D collider, Rigidbody2D owner, Rigidbody2D body)
        {
            if (collider.isTrigger || ReferenceEquals(owner, body))
                return false;
            return owner == null || !owner.Moves;
        }

        /// <summary>
        /// Pushes the body out of each obstacle along the shortest axis; true if it moved.
        /// </summary>
        static bool PushOut(Rigidbody2D body, List<Collider2D> solids, List<Collider2D> obstacles)
        {
            bool pushed = false;
            for (int pass = 0; pass < 4; pass++)
            {
                bool any = false;
                foreach (Collider2D mine in solids)
                {
                    foreach (Collider2D other in obstacles)
                    {
                        if (!mine.GetBox(out Vector2 aMin, out Vector2 aMax) || !other.GetBox(out Vector2 bMin, out Vector2 bMax))
                            continue;
                        float overlapX = Mathf.Min(aMax.x - bMin.x, bMax.x - aMin.x);
                        float overlapY = Mathf.Min(aMax.y - bMin.y, bMax.y - aMin.y);
                        if (overlapX <= Skin || overlapY <= Skin)
                            continue;
                        Vector2 push;
                        if (overlapX < overlapY)
                            push = new Vector2(aMin.x + aMax.x < bMin.x + bMax.x ? -overlapX : overlapX, 0f);
                        else
                            push = new Vector2(0f, aMin.y + aMax.y < bMin.y + bMax.y ? -overlapY : overlapY);
                        Translate(body.transform, push);
                        any = true;
                        pushed = true;
                    }
                }
                if (!any)
                    break;
            }
            return pushed;
        }

        /// <summary>
        /// Finds the touching and trigger pairs after the move and sends Exit, Enter and
        /// TriggerEnter messages for the changes.
        /// </summary>
        static void UpdateContacts(List<Collider2D> colliders, List<Rigidbody2D> owners)
        {
            List<Pair> nowContacts = new List<Pair>();
            List<Pair> nowTriggers = new List<Pair>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Rigidbody2D first = owners[i];
                    Rigidbody2D second = owners[j];
                    // Not two colliders of one body, nor two with no body.
                    if (ReferenceEquals(first, second))
                        continue;
                    float gap = Gap(colliders[i], colliders[j]);
                    if (colliders[i].isTrigger || colliders[j].isTrigger)
                    {
                        if (gap < -Skin)
                            nowTriggers.Add(new Pair(colliders[i], colliders[j], first, second));
                    }
                    else if (gap <= ContactDistance
                        && ((first != null && first.Moves) || (second != null && second.Moves)))
                    {
                        nowContacts.Add(new Pair(colliders[i], colliders[j], first, second));
                    }
                }
            }

            HashSet<Pair> nowContactSet = new HashSet<Pair>(nowContacts, PairComparer.Instance);
            HashSet<Pair> oldContactSet = new HashSet<Pair>(contacts, PairComparer.Instance);
            HashSet<Pair> oldTriggerSet = new HashSet<Pair>(triggers, PairComparer.Instance);
            // Every collision is made before any message, so scripts that move things cannot change
            // what the others see.
            List<Collision2D> exitMessages = Collisions(contacts.FindAll(pair => !nowContactSet.Contains(pair)));
            List<Collision2D> enterMessages = Collisions(nowContacts.FindAll(pair => !oldContactSet.Contains(pair)));
            List<Pair> triggerEnters = nowTriggers.FindAll(pair => !oldTriggerSet.Contains(pair));
            contacts = nowContacts;
            triggers = nowTriggers;

            foreach (Collision2D message in exitMessages)
            {
                Send(message.otherCollider, message.otherRigidbody, "OnCollisionExit2D", message);
            }
            foreach (Collision2D message in enterMessages)
            {
                Send(message.otherCollider, message.otherRigidbody, "OnCollisionEnter2D", message);
            }
            foreach (Pair pair in triggerEnters)
            {
                Send(pair.a, pair.bodyA, "OnTriggerEnter2D", pair.b);
                Send(pair.b, pair.bodyB, "OnTriggerEnter2D", pair.a);
            }
        }

        /// <summary>
        /// Each pair as seen from both sides.
        /// </summary>
        static List<Collision2D> Collisions(List<Pair> pairs)
        {
            List<Collision2D> collisions = new List<Collision2D>();
            foreach (Pair pair in pairs)
            {
                collisions.Add(MakeCollision(pair.a, pair.bodyA, pair.b, pair.bodyB));
                collisions.Add(MakeCollision(pair.b, pair.bodyB, pair.a, pair.bodyA));
            }
            return collisions;
        }

        static Collision2D MakeCollision(Collider2D self, Rigidbody2D selfBody, Collider2D other, Rigidbody2D otherBody)
        {
            return new Collision2D
            {
                collider = other,
                otherCollider = self,
                rigidbody = otherBody,
                otherRigidbody = selfBody,
                relativeVelocity = VelocityOf(otherBody) - VelocityOf(selfBody)
            };
        }

        static Vector2 VelocityOf(Rigidbody2D body)
        {
            if (ReferenceEquals(body, null))
                return Vector2.zero;
            return body.movedThisStep ? body.stepVelocity : body.velocity;
        }

        /// <summary>
        /// Sends to the collider's object and, if it differs, to its body's object; a destroyed
        /// collider gets nothing.
        /// </summary>
        static void Send(Collider2D target, Rigidbody2D body, string message, object argument)
        {
            if (target == null)
                return;
            GameObject targetObject = target.gameObject;
            targetObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != targetObject)
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The solid colliders that touch self (not self, nor those of its own body) when self is
        /// solid, as the default ContactFilter2D has it; written to array when given; returns the
        /// count (capped by the array).
        /// </summary>
        internal static int Touching(Collider2D self, Collider2D[] array)
        {
            if (!self.InPhysics || self.isTrigger)
                return 0;
            Rigidbody2D selfBody = self.attachedRigidbody;
            int count = 0;
            foreach (Collider2D other in LiveColliders())
            {
                if (ReferenceEquals(other, self))
                    continue;
                if (selfBody != null && ReferenceEquals(other.attachedRigidbody, selfBody))
                    continue;
                if (other.isTrigger)
                    continue;
                if (Gap(self, other) > ContactDistance)
                    continue;
                if (array != null)
                {
                    if (count >= array.Length)
                        break;
                    array[count] = other;
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// The largest axis gap between two boxes: below zero they overlap.
        /// </summary>
        internal static float Gap(Collider2D first, Collider2D second)
        {
            if (!first.GetBox(out Vector2 aMin, out Vector2 aMax) || !second.GetBox(out Vector2 bMin, out Vector2 bMax))
                return float.PositiveInfinity;
            float gap = bMin.x - aMax.x;
            gap = Mathf.Max(gap, aMin.x - bMax.x);
            gap = Mathf.Max(gap, bMin.y - aMax.y);
            gap = Mathf.Max(gap, aMin.y - bMax.y);
            return gap;
        }

        static List<Collider2D> LiveColliders()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D collider in UnityEngine.Object.FindObjectsOfType<Collider2D>())
            {
                if (collider.InPhysics)
                    live.Add(collider);
            }
            return live;
        }

        static float SmallestHalf(Collider2D collider)
        {
            if (!collider.GetBox(out Vector2 min, out Vector2 max))
                return float.PositiveInfinity;
            return Mathf.Min(max.x - min.x, max.y - min.y) / 2f;
        }

        static void Translate(Transform target, Vector2 delta)
        {
            Vector3 position = target.position;
            target.position = new Vector3(position.x + delta.x, position.y + delta.y, position.z);
        }

        /// <summary>
        /// Slab test of a ray (unit direction) against a box: whether it meets the box ahead, and the
        /// entry distance.
        /// </summary>
        static bool RayBox(Vector2 origin, Vector2 dir, Vector2 min, Vector2 max, out float enter)
        {
            enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y;
                float d = axis == 0 ? dir.x : dir.y;
                float lo = axis == 0 ? min.x : min.y;
                float hi = axis == 0 ? max.x : max.y;
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - o) / d;
                float t2 = (hi - o) / d;
                enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            }
            return exit >= Mathf.Max(enter, 0f);
        }
    }
}
