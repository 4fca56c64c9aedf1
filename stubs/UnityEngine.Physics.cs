// Stand-in for the game engine's physics (UnityEngine), plain and without forces: every
// BoxCollider is an axis-aligned box; overlaps send the trigger and collision messages, and rays
// are tested against the boxes. Rigidbody holds its values and moves nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector3 Min { get { return transform.position; } }
        internal virtual Vector3 Max { get { return transform.position; } }

        /// <summary>
        /// The nearest point of the box; a point inside it is returned as it is.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            return Vector3.Max(Min, Vector3.Min(Max, position));
        }

        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores its transform's rotation and scale, unlike Unity, where a BoxCollider
        /// turns with the object and is sized by its lossy scale.
        /// </summary>
        internal override Vector3 Min { get { return transform.position + center - size / 2f; } }
        internal override Vector3 Max { get { return transform.position + center + size / 2f; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
            rigidbody = other.Body;
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> Colliders()
        {
            return Engine.Live().OfType<Collider>().Where(c => c.enabled).ToList();
        }

        /// <summary>
        /// Finds the overlapping pairs with a Rigidbody on either side, then sends Enter, Stay and
        /// Exit: trigger messages when either is a trigger, collision messages otherwise.
        /// </summary>
        internal static void Pass()
        {
            List<Collider> all = Colliders();
            List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.Body, rb = b.Body;
                    // isKinematic is never checked, so two kinematic bodies still get collision
                    // messages here. In Unity, a collision message needs a non-kinematic Rigidbody
                    // on at least one side.
                    if ((ra != null || rb != null) && ra != rb && Overlap(a, b))
                    {
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                    }
                }
            }
            List<KeyValuePair<Collider, Collider>> ended = contacts.Where(p => !now.Contains(p)).ToList();
            foreach (KeyValuePair<Collider, Collider> pair in now)
            {
                Send(pair, contacts.Add(pair) ? "Enter" : "Stay");
            }
            foreach (KeyValuePair<Collider, Collider> pair in ended)
            {
                contacts.Remove(pair);
                if (all.Contains(pair.Key) && all.Contains(pair.Value) && !pair.Key.destroyed && !pair.Value.destroyed)
                {
                    Send(pair, "Exit");
                }
            }
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }

        static void Send(KeyValuePair<Collider, Collider> pair, string stage)
        {
            Collider a = pair.Key, b = pair.Value;
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTrigger" + stage, b);
                b.gameObject.SendMessage("OnTrigger" + stage, a);
            }
            else
            {
                a.gameObject.SendMessage("OnCollision" + stage, new Collision(b));
                b.gameObject.SendMessage("OnCollision" + stage, new Collision(a));
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// The nearest box, grown by the radius, that the ray enters within maxDistance; boxes on
        /// layers outside the mask and boxes holding the origin are passed over.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector3 grow = Vector3.one * radius;
                // Growing the box by the radius on every axis leaves its corners square. This cast
                // can therefore hit near a corner where a sphere in Unity would pass by.
                Vector3 min = c.Min - grow, max = c.Max + grow;
                float near = float.MinValue, far = float.MaxValue;
                float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int i = 0; i < 3; i++)
                {
                    if (v[i] == 0f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i])
                        {
                            far = -1f;
                        }
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / v[i], t2 = (hi[i] - o[i]) / v[i];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near >= 0f && near <= far && near <= maxDistance && near < hitInfo.distance)
                {
                    // The point stored lies on the ray at the hit distance, not on the collider's
                    // surface as in Unity's sphere casts.
                    hitInfo = new RaycastHit { distance = near, point = origin + d * near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
