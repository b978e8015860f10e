// Stands in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, default, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, null, default, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, position, rotation, parent);

        static T Clone<T>(T original, Vector3? position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            if (parent) copy.transform.SetParent(parent);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            World.Birth(map.Values.OfType<GameObject>().ToList());
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name, false) { tag = g.tag, active = g.active };
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localRotation = g.transform.localRotation;
            foreach (var c in g.components.Where(c => !(c is Transform)))
            {
                var k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (var child in g.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        // Field values are copied; references into the copied tree point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            object Map(object v) => v is Object o && map.TryGetValue(o, out var m) ? m : v;
            // Unity's Instantiate copies only serialized fields. This loop copies every instance
            // field, private ones included, but skips references to plain non-engine objects,
            // which keep the new instance's own value.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType == typeof(MonoBehaviour) ? typeof(Behaviour) : t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Array a)
                    {
                        var n = (Array)a.Clone();
                        for (int i = 0; i < n.Length; i++) n.SetValue(Map(n.GetValue(i)), i);
                        v = n;
                    }
                    else if (v is IList l && v.GetType().IsGenericType)
                    {
                        var n = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in l) n.Add(Map(e));
                        v = n;
                    }
                    else if (v != null && !(v is Object) && !(v is string) && !f.FieldType.IsValueType)
                        continue;
                    f.SetValue(to, Map(v));
                }
        }

        /// <summary>
        /// Unity marks the object at once but removes it only after the current Update loop. This
        /// stub removes it immediately, children first, and sends OnDestroy at once.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o) return;
            if (o is Transform t) o = t.gameObject;
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var c in g.components) Ended(c);
                g.transform.parent?.children.Remove(g.transform);
                World.objects.Remove(g);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                Ended(c);
            }
        }

        // A behaviour that had Awake gets OnDestroy.
        static void Ended(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b && b.awoken) World.Send(b, "OnDestroy");
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component).gameObject;
            g.kept = true;
        }

        /// <summary>
        /// Unity can also find GameObjects this way; this stub searches components only, so
        /// typeof(GameObject) gives an empty array.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray<Object>();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, alive, kept;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool created)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (created) World.Created(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity sends OnEnable and OnDisable here; this stub only sets the flag and, for live
        /// objects, runs Awake on behaviours that have not had it.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value && alive) World.Wake(transform);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (alive && activeInHierarchy && c is MonoBehaviour b) World.Awaken(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// Unity throws for a tag that is not defined; this stub just finds no match.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            World.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)World.Send(this, methodName));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            World.Step(c);
            return c;
        }

        public void Invoke(string methodName, float time) => World.invokes.Add((this, methodName, World.time + time));
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double time;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;

        /// <summary>
        /// Unity's SetParent keeps the world position by default. This stub keeps localPosition and
        /// localRotation, so the world pose moves with the new parent.
        /// </summary>
        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value); }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }
    }
}
