// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms and
// MonoBehaviour with its life cycle and coroutines, as the game's scripts use them. Unity can't run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id;
        string objectName;
        internal bool destroyed;

        public Object()
        {
            id = ++nextId;
        }

        internal static void ResetIds()
        {
            nextId = 0;
        }

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other is Object o)
            {
                return this == o;
            }
            return other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, null);
        }

        /// <summary>
        /// The rotation is ignored, since transforms here have none, while Unity applies it to the
        /// copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, position);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                Host.destroys.Add(new KeyValuePair<Object, double>(obj, Time.clock + t));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Any object gets the flag, but scene loads check it only on roots, so a child still
            // goes with its root; Unity likewise keeps only roots and warns about children.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go != null)
            {
                go.dontDestroy = true;
            }
        }

        // Destroys at once (the end-of-frame step and scene loads): children and components go too.
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.transform.Detach();
                MarkDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.Log("Destroying the transform component is not allowed.");
                return;
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                Host.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
            Host.StopOrphanCoroutines();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            Host.objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                Host.components.Remove(c);
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform)
        };

        static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)source == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneObject(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if ((object)parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            else if (position.HasValue)
            {
                root.transform.localPosition = position.Value;
            }
            Host.Activate(root);
            return (T)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.activeSelf = source.activeSelf;
            go.tag = source.tag;
            go.transform.localPosition = source.transform.localPosition;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.Attach(c.GetType(), false);
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneObject(child.gameObject, map);
                childClone.transform.Attach(go.transform);
            }
            return go;
        }

        /// <summary>
        /// Every instance field of script and stub classes is copied, private and non-serialized
        /// ones too; Unity's Instantiate copies only serialized fields and leaves the rest at their
        /// initial values.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
                }
            }
        }

        /// <summary>
        /// Events come back empty and lists and arrays as new containers with references into the
        /// copy remapped; any other reference, even to a serializable class, is shared with the
        /// original, whereas Unity gives the copy its own instance.
        /// </summary>
        static object CopyValue(object value, Type fieldType, Dictionary<Object, Object> map)
        {
            if (typeof(UnityEventBase).IsAssignableFrom(fieldType))
            {
                Type eventType = value?.GetType() ?? fieldType;
                return eventType.IsAbstract ? null : Activator.CreateInstance(eventType);
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(MapElement(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(MapElement(item, map));
                }
                return copy;
            }
            return value;
        }

        static object MapElement(object item, Dictionary<Object, Object> map)
        {
            return item is Object o && map.TryGetValue(o, out Object mapped) ? mapped : item;
        }

        // Unity's serializer gives public events, lists and arrays an empty value.
        internal static void ApplyDefaults(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (!t.IsAbstract && (typeof(UnityEventBase).IsAssignableFrom(t)
                    || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        readonly Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            ownTransform = (Transform)Attach(typeof(Transform), false);
        }

        /// <summary>
        /// Any string is accepted; Unity throws when a tag isn't defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return !destroyed && activeSelf && ((object)p == null || p.gameObject.activeInHierarchy);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            activeSelf = value;
            if (value)
            {
                Host.Activate(this);
            }
            else
            {
                Host.StopOrphanCoroutines();
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Any number of a type can be added, even a second Transform, and RequireComponent is not
        /// honoured; Unity refuses a second Transform and adds required components.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            return Attach(componentType, true);
        }

        internal Component Attach(Type type, bool awake)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            Host.components.Add(c);
            ApplyDefaults(c);
            if (awake && activeInHierarchy)
            {
                Host.Awake(c);
            }
            return c;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        /// <summary>
        /// World position is just the parents' positions added up: rotation and scale don't exist
        /// here, while Unity's world position applies the parents' rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return (object)parentTransform == null ? local : parentTransform.position + local; }
            set { local = (object)parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void Translate(Vector3 translation)
        {
            local = local + translation;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Detach();
            if ((object)p != null)
            {
                Attach(p);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            Host.StopOrphanCoroutines();
            Host.Activate(gameObject);
        }

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        internal void Attach(Transform p)
        {
            parentTransform = p;
            p.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                {
                    return StartCoroutine((IEnumerator)m.Invoke(this, null));
                }
            }
            Debug.Log("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
            return null;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        double resumeAt;
        int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Due
        {
            get { return !done && Time.frameCount > yieldFrame && Time.clock >= resumeAt - 1e-6; }
        }

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Host.LogException(e);
                return;
            }
            yieldFrame = Time.frameCount;
            // Only WaitForSeconds, counted in scaled time, is told apart; any other yielded value,
            // a Coroutine or IEnumerator too, just waits until the next frame, whereas Unity waits
            // for a yielded coroutine or enumerator to finish.
            resumeAt = routine.Current is WaitForSeconds w ? Time.clock + w.seconds : Time.clock;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
