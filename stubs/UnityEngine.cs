// Stand-in for the game engine's core (UnityEngine): objects, game objects, components,
// transforms and the frame loop that the engine runs. Plain: only what the game's scripts use,
// behaving as the engine does where they rely on it. Engine is the stand-in-only host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns; a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        string m_Name;
        internal bool destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Copy(original);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Copy(original, position, rotation);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live().OfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live().OfType<T>().ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;
        public bool isStatic;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// True when this object is live in the scene: not destroyed and not part of a prefab.
        /// </summary>
        internal bool InScene
        {
            get { return !destroyed && !Root.prefab; }
        }

        internal GameObject Root
        {
            get { return transform.parent == null ? this : transform.parent.gameObject.Root; }
        }

        public void SetActive(bool value)
        {
            Engine.ChangeHierarchy(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            Engine.Defaults(c);
            components.Add(c);
            if (InScene && activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        /// <summary>
        /// Calls the named method, private or not, on every component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                // When no component has the method, nothing happens here. Unity by default logs an
                // error that the message has no receiver.
                Engine.Call(c, methodName, value == null ? new object[0] : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        /// <summary>
        /// The components of type T on this object and its children, depth first; inactive
        /// children only when asked.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Engine.Tree(gameObject).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public bool CompareTag(string t)
        {
            return gameObject.tag == t;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (awoken && gameObject.InScene && gameObject.activeInHierarchy)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal string method;
        internal MonoBehaviour owner;
        internal float resumeAt;
        internal int frame;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield at once; the frame loop resumes it after that.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = this };
            // Advance treats only WaitForSeconds specially. Any other yielded value, including
            // another IEnumerator or a Coroutine, resumes the routine on the next frame. Unity
            // instead waits for a yielded routine or Coroutine to finish.
            if (Engine.Advance(co))
            {
                Engine.routines.Add(co);
            }
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(co => co.routine == routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Coroutine { owner = this, method = methodName, resumeAt = Time.time + time });
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Transform old = m_Parent;
                Vector3 p = position;
                Quaternion r = rotation;
                Engine.ChangeHierarchy(gameObject, () =>
                {
                    if (m_Parent != null)
                    {
                        m_Parent.children.Remove(this);
                    }
                    m_Parent = value;
                    if (value != null)
                    {
                        value.children.Add(this);
                    }
                });
                position = p;
                rotation = r;
                // Only OnTransformChildrenChanged goes to the old and new parents. The child
                // itself gets no OnTransformParentChanged, which Unity sends.
                if (old != null)
                {
                    old.gameObject.SendMessage("OnTransformChildrenChanged");
                }
                if (value != null)
                {
                    value.gameObject.SendMessage("OnTransformChildrenChanged");
                }
            }
        }

        public Vector3 position
        {
            // Transforms here have no scale, so position, rotation and InverseTransformPoint use
            // only the parents' positions and rotations. In Unity, the parents' scale also enters
            // these values.
            get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition; }
            set { localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public int childCount { get { return children.Count; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Quaternion.Inverse(rotation) * (point - position);
        }

        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }
    }

    /// <summary>
    /// Stand-in-only: the host's part. Step runs one frame of the engine's loop; Reset empties the
    /// scene, time and input; Prefab makes an object kept out of the scene.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Coroutine> invokes = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics.contacts.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// One frame: Start, FixedUpdate, the physics pass, Update, due coroutines and Invokes,
        /// LateUpdate, OnGUI, then due destroys. Time advances by seconds × timeScale first.
        /// </summary>
        public static void Step(float seconds = 0.02f)
        {
            Time.Advance(seconds);
            Input.NextFrame();
            foreach (Behaviour b in Running())
            {
                if (!b.started && b.enabled && !b.destroyed && b.gameObject.InScene && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            if (Time.deltaTime > 0f)
            {
                // FixedUpdate and the physics pass run exactly once per step whenever scaled time
                // moves. Unity runs them on a fixed timestep, which can mean zero or several times
                // in one frame.
                Broadcast("FixedUpdate");
                Physics.Pass();
            }
            Broadcast("Update");
            foreach (Coroutine co in routines.ToArray())
            {
                if (!co.owner.gameObject.InScene || !co.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(co);
                }
                else if (Time.time >= co.resumeAt && Time.frameCount >= co.frame && routines.Contains(co) && !Advance(co))
                {
                    routines.Remove(co);
                }
            }
            foreach (Coroutine inv in invokes.Where(x => Time.time >= x.resumeAt).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed)
                {
                    Call(inv.owner, inv.method);
                }
            }
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (Time.time >= d.Value)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
        }

        /// <summary>
        /// Components of active objects in the scene, in creation order.
        /// </summary>
        internal static List<Component> Live()
        {
            return objects.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
        }

        static List<Behaviour> Running()
        {
            return Live().OfType<Behaviour>().Where(b => b.enabled).ToList();
        }

        static void Broadcast(string method)
        {
            foreach (Behaviour b in Running())
            {
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Call(b, method);
                }
            }
        }

        internal static void Call(Component c, string method, params object[] args)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null)
                {
                    try
                    {
                        m.Invoke(c, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        // The script's own exception is rethrown, so it leaves Step and the rest
                        // of the frame does not run. Unity logs an exception from a callback and
                        // goes on to the other scripts.
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return;
                }
            }
        }

        internal static bool Advance(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                return false;
            }
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.resumeAt = wait == null ? Time.time : Time.time + wait.seconds;
            co.frame = Time.frameCount + 1;
            return true;
        }

        /// <summary>
        /// Awake on first activation, then OnEnable when enabled.
        /// </summary>
        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed)
            {
                Call(b, "OnEnable");
            }
        }

        internal static List<GameObject> Tree(GameObject g)
        {
            List<GameObject> list = new List<GameObject> { g };
            foreach (Transform child in g.transform.children)
            {
                list.AddRange(Tree(child.gameObject));
            }
            return list;
        }

        /// <summary>
        /// Applies a change, then sends OnEnable/OnDisable where activeInHierarchy changed.
        /// </summary>
        internal static void ChangeHierarchy(GameObject g, Action change)
        {
            Dictionary<GameObject, bool> before = Tree(g).ToDictionary(x => x, x => x.InScene && x.activeInHierarchy);
            change();
            foreach (KeyValuePair<GameObject, bool> pair in before)
            {
                bool now = pair.Key.InScene && pair.Key.activeInHierarchy;
                foreach (Component c in pair.Key.components.ToArray())
                {
                    if (now && !pair.Value)
                    {
                        Wake(c);
                    }
                    else if (!now && pair.Value && c is Behaviour b && b.awoken && b.enabled)
                    {
                        Call(b, "OnDisable");
                    }
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject g = obj as GameObject;
            if (g != null)
            {
                foreach (GameObject x in Tree(g))
                {
                    if (x.InScene && x.activeInHierarchy)
                    {
                        foreach (Behaviour b in x.components.OfType<Behaviour>().Where(b => b.awoken && b.enabled))
                        {
                            Call(b, "OnDisable");
                        }
                    }
                }
                Transform parent = g.transform.parent;
                foreach (GameObject x in Tree(g))
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                    objects.Remove(x);
                }
                if (parent != null)
                {
                    parent.children.Remove(g.transform);
                    parent.gameObject.SendMessage("OnTransformChildrenChanged");
                }
                return;
            }
            Component comp = (Component)obj;
            if (comp is Behaviour be && be.awoken && be.enabled && comp.gameObject.InScene && comp.gameObject.activeInHierarchy)
            {
                Call(be, "OnDisable");
            }
            comp.destroyed = true;
            comp.gameObject.components.Remove(comp);
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>
        /// What the engine gives a new component: empty strings, arrays and Lists for null
        /// serialized fields, and a new instance of a [Serializable] class.
        /// </summary>
        internal static void Defaults(object target)
        {
            foreach (FieldInfo f in Serialized(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null)
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t))
                {
                    object value = Activator.CreateInstance(t);
                    f.SetValue(target, value);
                    Defaults(value);
                }
            }
        }

        internal static GameObject Copy(GameObject original, Vector3? position = null, Quaternion? rotation = null)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                foreach (FieldInfo f in Serialized(pair.Key.GetType()))
                {
                    // Every public or [SerializeField] field is set on the clone. Values other
                    // than engine objects, arrays and generic lists keep the original's reference,
                    // so a [Serializable] class instance or a Dictionary ends up shared with the
                    // original. Unity deep-copies serializable class instances and does not copy a
                    // Dictionary field at all.
                    f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
                }
                if (pair.Key is Behaviour b)
                {
                    ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position ?? original.transform.position;
            copy.transform.rotation = rotation ?? original.transform.rotation;
            ChangeHierarchy(copy, () => copy.prefab = false);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, isStatic = src.isStatic, active = src.active, prefab = parent == null };
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null)
            {
                parent.children.Add(g.transform);
                g.transform.m_Parent = parent;
            }
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                CopyTree(child.gameObject, g.transform, map);
            }
            return g;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object m) ? m : o;
            }
            if (value is Array a)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(Map(a.GetValue(i), map), i);
                }
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in list)
                {
                    n.Add(Map(x, map));
                }
                return n;
            }
            return value;
        }
    }
}
