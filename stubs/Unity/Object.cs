// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour, written from the scripts' calls and Unity's API documentation. The frames that
// drive them are run by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name { get => NameGet(); set => NameSet(value); }
        internal virtual string NameGet() => objectName;
        internal virtual void NameSet(string value) => objectName = value;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// This stub returns the name alone, whereas Unity appends the type in parentheses, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Clone(original, position, rotation);

        /// <summary>At the end of this frame, or after t scaled seconds.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null) return;
            Engine.ScheduleDestroy(obj, t);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool inScene = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Register(this);
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            transform = (Transform)AddComponentRaw(rect ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (transform.parentTf == null || transform.parentTf.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            var before = Hierarchy().Where(g => g.activeInHierarchy).ToList();
            selfActive = value;
            Engine.ActiveChanged(Hierarchy(), before);
        }

        /// <summary>This object and all its descendants, parents first.</summary>
        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform c in transform.children.ToList())
                foreach (GameObject g in c.gameObject.Hierarchy()) yield return g;
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, nonPublic: true);
            c.go = this;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            if (type == typeof(Rigidbody) && GetComponent(type) != null) return null;
            Component c = AddComponentRaw(type);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component GetComponent(Type type) =>
            components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        /// <summary>Active objects only, by name.</summary>
        public static GameObject Find(string name) =>
            Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        internal override string NameGet() => go.name;
        internal override void NameSet(string value) => go.name = value;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && go.activeInHierarchy && !destroyed)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal double resumeAt;
        internal long resumeFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Copies objects for Instantiate, as Unity does: the whole hierarchy, every component
    /// field by field, references into the original's hierarchy pointed at the copy's.</summary>
    static class Cloner
    {
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject root = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyObject(root, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (GameObject o in copy.Hierarchy().ToList())
                if (o.activeInHierarchy)
                    foreach (Component c in o.components.ToList()) Engine.Wake(c);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map,
            List<(Component, Component)> pairs)
        {
            bool rect = src.transform is RectTransform;
            var dst = new GameObject(parent == null ? src.name + "(Clone)" : src.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            dst.tag = src.tag;
            dst.selfActive = src.selfActive;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPos = src.transform.localPos;
            dst.transform.localRot = src.transform.localRot;
            dst.transform.localScl = src.transform.localScl;
            if (parent != null)
            {
                dst.transform.parentTf = parent;
                parent.children.Add(dst.transform);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = dst.AddComponentRaw(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform.children)
                CopyObject(child.gameObject, dst.transform, map, pairs);
            return dst;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    // Unity copies only serialized fields of scripts: public ones and [SerializeField]
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) copy.Add(Remap(e, map));
                    return copy;
                // Any other reference object, such as an instance of a [Serializable] class or a
                // Dictionary, is shared between the original and the copy here. Unity instead
                // serializes such class instances by value, so each copy gets its own.
                default: return v;
            }
        }
    }
}
