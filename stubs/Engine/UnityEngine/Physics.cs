// Stand-in for the Unity engine (not rebuilt): colliders, Rigidbody and Physics queries against collider boxes, trigger events from box overlaps, and a body with gravity falling in the fixed update (nothing collides or bounces).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // The collider's box in world space, axis-aligned.
        public Bounds bounds
        {
            get
            {
                Vector3 center, size;
                LocalBox(out center, out size);
                return Physics.WorldBox(transform, center, size);
            }
        }

        // The collider's shape as a box in its own space.
        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        /// <summary>
        /// The capsule always stands along its local Y axis here; Unity's CapsuleCollider also has
        /// a direction that can lay it along X or Z instead.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * (radius * 2f);
            s.y = Mathf.Max(height, radius * 2f);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        bool m_Kinematic;

        // A body made kinematic stops (as PhysX clears its velocity).
        public bool isKinematic
        {
            get { return m_Kinematic; }
            set
            {
                m_Kinematic = value;
                if (value) velocity = Vector3.zero;
            }
        }

        // One fixed step: a body the physics moves (not kinematic) gains gravity's speed if it uses
        // gravity and moves by its velocity.
        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Rays are tested against the boxes of the enabled colliders on active objects (no physics
        // engine here: every shape counts as its box). The nearest hit wins.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Cast(ray, Mathf.Infinity, DefaultRaycastLayers, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Cast(ray, distance, DefaultRaycastLayers, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(ray, distance, layerMask, out hitInfo);
        }

        public static bool Raycast(Ray ray, float distance)
        {
            RaycastHit hit;
            return Cast(ray, distance, DefaultRaycastLayers, out hit);
        }

        public static bool Raycast(Ray ray, float distance, int layerMask)
        {
            RaycastHit hit;
            return Cast(ray, distance, layerMask, out hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            return Raycast(new Ray(origin, direction), Mathf.Infinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
        {
            return Raycast(new Ray(origin, direction), distance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Cast(new Ray(origin, direction), distance, DefaultRaycastLayers, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(new Ray(origin, direction), distance, layerMask, out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return All(ray, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            return All(ray, distance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            return All(ray, distance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            return All(new Ray(origin, direction), Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            return All(new Ray(origin, direction), distance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return All(new Ray(origin, direction), distance, layerMask);
        }

        static bool Cast(Ray ray, float distance, int layerMask, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = All(ray, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        static RaycastHit[] All(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object o in Engine.FindObjects(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit hit;
                if (Hit(c, ray, distance, out hit)) hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // Slab test of the ray against the collider's world box.
        internal static bool Hit(Collider c, Ray ray, float distance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            // A rotated collider is tested as the world axis-aligned box around it, and the normal
            // set below is always a world axis, so a hit can land outside the real shape; Unity
            // tests the rotated shape itself and gives that face's normal. For example, a 1 by 1
            // by 1 box turned 45 degrees about Y counts as a box about 1.414 wide in x and z.
            Bounds b = c.bounds;
            Vector3 lo = b.min, hi = b.max, o = ray.origin, d = ray.direction;
            float tmin = 0f, tmax = distance;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-08f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            // As in Unity, a ray does not hit a collider it starts inside.
            if (axis < 0) return false;
            Vector3 normal = Vector3.zero;
            normal[axis] = d[axis] > 0f ? -1f : 1f;
            hit.collider = c;
            hit.distance = tmin;
            hit.point = ray.GetPoint(tmin);
            hit.normal = normal;
            return true;
        }

        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = Vector3.Scale(size, t.lossyScale) * 0.5f;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(s.x, 0f, 0f), ay = r * new Vector3(0f, s.y, 0f), az = r * new Vector3(0f, 0f, s.z);
            Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.TransformPoint(center), ext * 2f);
        }

        // Trigger events as Unity sends them: for two overlapping colliders of which at least one is a
        // trigger and at least one moves with a Rigidbody, OnTriggerEnter when they start to overlap,
        // OnTriggerStay while they do and OnTriggerExit when they part (boxes stand for every shape).
        static Dictionary<long, KeyValuePair<Collider, Collider>> s_Touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void StepBodies(float dt)
        {
            foreach (Object o in Engine.FindObjects(typeof(Rigidbody)))
                ((Rigidbody)o).Step(dt);
        }

        internal static void StepTriggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (Object o in Engine.FindObjects(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (c.enabled) all.Add(c);
            }
            int n = all.Count;
            Bounds[] boxes = new Bounds[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                boxes[i] = all[i].bounds;
                bodies[i] = all[i].attachedRigidbody;
            }
            Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> stayed = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (IgnoredLayers(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (!boxes[i].Intersects(boxes[j])) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
                    now[key] = pair;
                    if (s_Touching.ContainsKey(key)) stayed.Add(pair);
                    else entered.Add(pair);
                }
            List<KeyValuePair<Collider, Collider>> exited = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> kv in s_Touching)
                if (!now.ContainsKey(kv.Key)) exited.Add(kv.Value);
            s_Touching = now;
            foreach (KeyValuePair<Collider, Collider> p in entered) Tell(p, "OnTriggerEnter");
            foreach (KeyValuePair<Collider, Collider> p in stayed) Tell(p, "OnTriggerStay");
            foreach (KeyValuePair<Collider, Collider> p in exited) Tell(p, "OnTriggerExit");
        }

        static void Tell(KeyValuePair<Collider, Collider> pair, string message)
        {
            Collider a = pair.Key, b = pair.Value;
            if (a == null || b == null) return;
            Engine.SendTrigger(a, message, b);
            if (a == null || b == null) return;
            Engine.SendTrigger(b, message, a);
        }

        internal static void ClearTriggers()
        {
            s_Touching.Clear();
        }

        internal static void ClearLayers()
        {
            s_IgnoredLayerPairs.Clear();
            LayerMask.ClearNames();
        }

        static readonly HashSet<int> s_IgnoredLayerPairs = new HashSet<int>();

        static bool IgnoredLayers(int a, int b)
        {
            return s_IgnoredLayerPairs.Contains(Math.Min(a, b) * 32 + Math.Max(a, b));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) s_IgnoredLayerPairs.Add(key);
            else s_IgnoredLayerPairs.Remove(key);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            IgnoreLayerCollision(layer1, layer2, true);
        }
    }

    public struct LayerMask
    {
        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.m_Mask = intVal;
            return m;
        }

        // Unity's built-in layers; any other name the game asks for gets the next free user layer (8-31),
        // as the project's layer settings would have given it.
        static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // A new start of the program knows only the built-in layers.
        internal static void ClearNames()
        {
            s_Layers.RemoveRange(8, s_Layers.Count - 8);
        }

        /// <summary>
        /// Unity returns -1 for a name that no layer in the project has. Here such a name takes the
        /// next free slot from 8 upward, and -1 comes only for a null or empty name, or once all 32
        /// slots are used.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = s_Layers.IndexOf(layerName);
            if (i >= 0) return i;
            if (s_Layers.Count >= 32) return -1;
            s_Layers.Add(layerName);
            return s_Layers.Count - 1;
        }

    }
}
