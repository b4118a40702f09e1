// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed;
            bool bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object exists) => exists != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Gives only the name, while Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        internal Object CloneShallow() => (Object)MemberwiseClone();

        public static void Destroy(Object obj)
        {
            EngineLoop.Destroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return EngineLoop.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return EngineLoop.Clone(original, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return EngineLoop.Clone(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return EngineLoop.Clone(original, parent, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool sceneRoot;
        internal bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddInternal(new Transform());
            if (inScene)
            {
                EngineLoop.AddRoot(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // True when the object belongs to the running scene (not a prefab, not destroyed).
        internal bool InScene
        {
            get
            {
                Transform t = transform;
                while (t.parent is not null)
                {
                    t = t.parent;
                }
                return !destroyed && t.gameObject.sceneRoot;
            }
        }

        internal void AddInternal(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(rc.type) == null)
                {
                    AddComponent(rc.type);
                }
            }
            if (type == typeof(RectTransform) || type.IsSubclassOf(typeof(UI.Graphic)) || type.IsSubclassOf(typeof(UI.Selectable)) || type == typeof(Canvas))
            {
                EnsureRectTransform();
                if (type == typeof(RectTransform))
                {
                    return transform;
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            EngineLoop.InitSerialized(c, 0);
            AddInternal(c);
            if (InScene && activeInHierarchy)
            {
                EngineLoop.Activate(this, false);
            }
            return c;
        }

        void EnsureRectTransform()
        {
            if (transform is RectTransform)
            {
                return;
            }
            var old = transform;
            var rt = new RectTransform();
            rt.CopyFrom(old);
            rt.gameObject = this;
            components[0] = rt;
            old.destroyed = true;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> list)
        {
            if (!g.activeInHierarchy)
            {
                return;
            }
            list.AddRange(g.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in g.transform.children)
            {
                Collect(child.gameObject, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default;
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (InScene && was != activeInHierarchy)
            {
                if (value)
                {
                    EngineLoop.Activate(this, true);
                }
                else
                {
                    EngineLoop.Deactivate(this);
                }
            }
        }

        // Finds an active object of the scene by name, or by a path "a/b/c".
        public static GameObject Find(string name) => EngineLoop.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        // Engine hooks: after a clone is made, and when the object becomes active.
        internal virtual void OnCloned() { }
        internal virtual void OnActivated() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject.InScene && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        EngineLoop.Activate(gameObject, false);
                    }
                    else if (mb.enableCalled)
                    {
                        mb.enableCalled = false;
                        EngineLoop.SendMessage(mb, "OnDisable");
                    }
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = EngineLoop.FindMessage(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("StartCoroutine: " + GetType().Name + " has no method '" + methodName + "'.");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        internal override void OnCloned()
        {
            awoken = enableCalled = started = false;
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            EngineLoop.InitSerialized(so, 0);
            EngineLoop.SendMessage(so, "Awake");
            EngineLoop.SendMessage(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }
}
