// Stand-in for Unity's 2D physics (UnityEngine.Physics2D, Rigidbody2D, Collider2D, BoxCollider2D,
// Collision2D, ContactFilter2D, RaycastHit2D, LayerMask, joints); see README. Plain behaviour:
// axis-aligned boxes, gravity, push-out without bounce or slide, contact and trigger messages,
// raycasts. No rotation physics; joints are data only. Written from the callers, not copied.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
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
            LayerMask mask = new LayerMask();
            mask.value = intVal;
            return mask;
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
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public bool simulated { get; set; } = true;
        public RigidbodyInterpolation2D interpolation { get; set; }

        public bool isKinematic
        {
            get
            {
                return bodyType == RigidbodyType2D.Kinematic;
            }
            set
            {
                bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
            }
        }

        public Vector2 position
        {
            get
            {
                return transform.position;
            }
            set
            {
                transform.position = new Vector3(value.x, value.y, transform.position.z);
            }
        }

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
        /// Force: velocity += force / mass * step on the next physics step. Impulse: at once.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force / mass;
            else
                pendingForce += force;
        }

        internal bool IsDynamic
        {
            get
            {
                return simulated && bodyType == RigidbodyType2D.Dynamic;
            }
        }

        /// <summary>
        /// A dynamic body that is free to move (not held by a joint).
        /// </summary>
        internal bool Moves
        {
            get
            {
                return IsDynamic && !HeldByJoint;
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
        public Vector2 offset { get; set; }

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
            return Physics2D.Touching(this, contactFilter, null, null) > 0;
        }

        public bool IsTouching(Collider2D collider)
        {
            if (collider == null || !InPhysics || !collider.InPhysics || ReferenceEquals(collider, this))
                return false;
            return Physics2D.Gap(this, collider) <= Physics2D.ContactDistance;
        }

        /// <summary>
        /// Fills results with the colliders the filter lets through that overlap or touch this one;
        /// returns how many were written.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            if (results == null)
                return 0;
            return Physics2D.Touching(this, contactFilter, results, null);
        }

        public int OverlapCollider(ContactFilter2D contactFilter, List<Collider2D> results)
        {
            if (results == null)
                return 0;
            results.Clear();
            return Physics2D.Touching(this, contactFilter, null, results);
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
        /// Alive, enabled, on an active object and not on a body that is left out of physics.
        /// </summary>
        internal bool InPhysics
        {
            get
            {
                if (this == null || !enabled || !gameObject.activeInHierarchy)
                    return false;
                Rigidbody2D body = attachedRigidbody;
                return body == null || body.simulated;
            }
        }
    }

    /// <summary>
    /// An axis-aligned box of size times the transform's lossy scale around the offset point;
    /// rotation is ignored.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 center = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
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

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        public bool isFiltering
        {
            get
            {
                return !useTriggers || useLayerMask;
            }
        }

        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false;
            layerMask = Physics2D.AllLayers;
            return this;
        }

        public void SetLayerMask(LayerMask layerMask)
        {
            this.layerMask = layerMask;
            useLayerMask = true;
        }

        public void ClearLayerMask()
        {
            useLayerMask = false;
        }

        /// <summary>
        /// True when the filter leaves this collider out for being a trigger.
        /// </summary>
        public bool IsFilteringTrigger(Collider2D collider)
        {
            return !useTriggers && collider.isTrigger;
        }

        /// <summary>
        /// True when the filter leaves this object out for its layer.
        /// </summary>
        public bool IsFilteringLayerMask(GameObject obj)
        {
            return useLayerMask && (layerMask.value & (1 << obj.layer)) == 0;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }

        public Transform transform
        {
            get
            {
                return collider != null ? collider.transform : null;
            }
        }

        public Rigidbody2D rigidbody
        {
            get
            {
                return collider != null ? collider.attachedRigidbody : null;
            }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    /// <summary>
    /// Joints are data only; an enabled joint keeps its body in place.
    /// </summary>
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
    }

    public class HingeJoint2D : Joint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
    }

    public class SliderJoint2D : Joint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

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
                Vector2 min, max;
                if (!collider.GetBox(out min, out max))
                    continue;
                float enter, exit;
                Vector2 normal;
                if (!RayBox(origin, dir, min, max, out enter, out exit, out normal))
                    continue;
                float hitDistance;
                if (enter <= 0f)
                {
                    // Starts inside (or on the edge of) the box.
                    hitDistance = 0f;
                    normal = new Vector2(0f - dir.x, 0f - dir.y);
                }
                else
                {
                    hitDistance = enter;
                }
                if (hitDistance > distance || hitDistance >= bestDistance)
                    continue;
                bestDistance = hitDistance;
                best.collider = collider;
                best.point = origin + dir * hitDistance;
                best.normal = normal;
                best.distance = hitDistance;
                best.fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : hitDistance / distance;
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
                if (!body.simulated || body.bodyType == RigidbodyType2D.Static)
                    continue;

                if (body.bodyType == RigidbodyType2D.Kinematic)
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
                        Vector2 aMin, aMax, bMin, bMax;
                        if (!mine.GetBox(out aMin, out aMax) || !other.GetBox(out bMin, out bMax))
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
                    if (ReferenceEquals(first, null) && ReferenceEquals(second, null))
                        continue;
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
            List<Pair> exits = new List<Pair>();
            List<Pair> enters = new List<Pair>();
            List<Pair> triggerEnters = new List<Pair>();
            foreach (Pair pair in contacts)
            {
                if (!nowContactSet.Contains(pair))
                    exits.Add(pair);
            }
            foreach (Pair pair in nowContacts)
            {
                if (!oldContactSet.Contains(pair))
                    enters.Add(pair);
            }
            foreach (Pair pair in nowTriggers)
            {
                if (!oldTriggerSet.Contains(pair))
                    triggerEnters.Add(pair);
            }
            contacts = nowContacts;
            triggers = nowTriggers;

            // Every collision is made before any message, so scripts that move things cannot change
            // what the others see.
            List<Collision2D> exitMessages = new List<Collision2D>();
            foreach (Pair pair in exits)
            {
                exitMessages.Add(MakeCollision(pair.a, pair.bodyA, pair.b, pair.bodyB));
                exitMessages.Add(MakeCollision(pair.b, pair.bodyB, pair.a, pair.bodyA));
            }
            List<Collision2D> enterMessages = new List<Collision2D>();
            foreach (Pair pair in enters)
            {
                enterMessages.Add(MakeCollision(pair.a, pair.bodyA, pair.b, pair.bodyB));
                enterMessages.Add(MakeCollision(pair.b, pair.bodyB, pair.a, pair.bodyA));
            }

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

        static Collision2D MakeCollision(Collider2D self, Rigidbody2D selfBody, Collider2D other, Rigidbody2D otherBody)
        {
            Collision2D collision = new Collision2D();
            collision.collider = other;
            collision.otherCollider = self;
            collision.rigidbody = otherBody;
            collision.otherRigidbody = selfBody;
            collision.relativeVelocity = VelocityOf(otherBody) - VelocityOf(selfBody);
            return collision;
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
        /// The colliders the filter lets through that touch self (not self, nor those of its own
        /// body); written to array or list when given; returns the count (capped by the array).
        /// </summary>
        internal static int Touching(Collider2D self, ContactFilter2D filter, Collider2D[] array, List<Collider2D> list)
        {
            if (!self.InPhysics || filter.IsFilteringTrigger(self))
                return 0;
            Rigidbody2D selfBody = self.attachedRigidbody;
            int count = 0;
            foreach (Collider2D other in LiveColliders())
            {
                if (ReferenceEquals(other, self))
                    continue;
                if (selfBody != null && ReferenceEquals(other.attachedRigidbody, selfBody))
                    continue;
                if (filter.IsFilteringTrigger(other) || filter.IsFilteringLayerMask(other.gameObject))
                    continue;
                if (Gap(self, other) > ContactDistance)
                    continue;
                if (array != null)
                {
                    if (count >= array.Length)
                        break;
                    array[count] = other;
                }
                if (list != null)
                    list.Add(other);
                count++;
            }
            return count;
        }

        /// <summary>
        /// The largest axis gap between two boxes: below zero they overlap.
        /// </summary>
        internal static float Gap(Collider2D first, Collider2D second)
        {
            Vector2 aMin, aMax, bMin, bMax;
            if (!first.GetBox(out aMin, out aMax) || !second.GetBox(out bMin, out bMax))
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
            Vector2 min, max;
            if (!collider.GetBox(out min, out max))
                return float.PositiveInfinity;
            return Mathf.Min(max.x - min.x, max.y - min.y) / 2f;
        }

        static void Translate(Transform target, Vector2 delta)
        {
            Vector3 position = target.position;
            target.position = new Vector3(position.x + delta.x, position.y + delta.y, position.z);
        }

        /// <summary>
        /// Slab test of a ray (unit direction) against a box: the entry and exit distances and the
        /// normal of the entry face.
        /// </summary>
        static bool RayBox(Vector2 origin, Vector2 dir, Vector2 min, Vector2 max, out float enter, out float exit, out Vector2 normal)
        {
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            normal = Vector2.zero;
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
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    float side = d > 0f ? -1f : 1f;
                    normal = axis == 0 ? new Vector2(side, 0f) : new Vector2(0f, side);
                }
                exit = Mathf.Min(exit, t2);
            }
            return exit >= Mathf.Max(enter, 0f);
        }
    }
}
