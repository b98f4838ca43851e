// Stand-in for the Unity engine: objects, components and the scene's object list (no rendering).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null) Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// A GameObject passed here is still removed only at the end of the frame, unlike Unity's
        /// DestroyImmediate, which removes it at once.
        /// </summary>
        public static void DestroyImmediate(Object obj) { Destroy(obj, 0f); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject;
            // Only the source's own components are copied, not its child objects, unlike Unity,
            // which copies the whole hierarchy.
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component clone = (Component)c.MemberwiseCloneComponent();
                clone.gameObject = copy;
                copy.Attach(clone);
            }
            return copy as T;
        }

        internal object MemberwiseCloneComponent() { return MemberwiseClone(); }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keptOnLoad;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf_ = value; }

        /// <summary>The active object of that name; where the scene has none of that name at all, an empty one is made.</summary>
        public static GameObject Find(string name)
        {
            GameObject found = null;
            bool any = false;
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || go.name != name) continue;
                any = true;
                if (go.activeInHierarchy) { found = go; break; }
            }
            // Here an object is made where Unity's Find would return null.
            if (found == null && !any) found = new GameObject(name);
            return found;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            if (typeof(T).IsAbstract || !typeof(Component).IsAssignableFrom(typeof(T))) return null;
            // A missing concrete component is added and returned, unlike Unity, where GetComponent
            // returns null.
            return AddComponent(typeof(T)) as T;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> all = new List<T>();
            Collect(this, all);
            return all.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> all) where T : class
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components) if (c is T t && !c.destroyed) all.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, all);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            components.Add(c);
            // Awake runs at once even on an inactive object, while Unity waits until the object is
            // first active.
            if (c is MonoBehaviour mb) Engine.Call(mb, "Awake");
        }

        /// <summary>Calls the method of that name on every script of this object, private ones included.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parent_;
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parent_; }
            set { parent_?.children.Remove(this); parent_ = value; value?.children.Add(this); }
        }

        public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
        public void Translate(Vector3 v) { position += v; }
        /// <summary>
        /// Rotate does nothing in this stub, while Unity turns the transform.
        /// </summary>
        public void Rotate(float x, float y, float z) { }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal double resumeAt;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
