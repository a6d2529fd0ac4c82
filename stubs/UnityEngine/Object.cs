// Stand-in for the Unity engine (not Unity's code): objects, game objects and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        /// <summary>Copies a prefab game object with all its components and children into the
        /// loaded scene; Awake and OnEnable run on the copy.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject copy = ((GameObject)original).Copy(null);
            copy.name = original.name + "(Clone)";
            EngineLoop.roots.Add(copy);
            EngineLoop.Wake(copy);
            return copy;
        }

        /// <summary>The first component of type T on an active object of the loaded scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.Objects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool m_active = true;

        public Transform transform { get; private set; }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>A new root object of the scene being built; typeof(RectTransform) gives it a
        /// RectTransform for a UI element.</summary>
        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            EngineLoop.roots.Add(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform)))
                Attach((Component)Activator.CreateInstance(t));
        }

        private GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
            Attach(transform);
        }

        /// <summary>The active object of that name in the loaded scene.</summary>
        public static GameObject Find(string name)
        {
            return EngineLoop.Objects().FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was == activeInHierarchy || EngineLoop.building || !EngineLoop.InScene(this)) return;
            if (value) EngineLoop.Wake(this);
            else EngineLoop.Sleep(this);
        }

        /// <summary>This object and all below it, depth first.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Tree())
                    yield return go;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name, (Transform)transform.Clone());
            copy.m_active = m_active;
            foreach (Component c in components.Where(c => c != transform))
                copy.Attach(c.Clone());
            copy.transform.Adopt(parent);
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>Components of type T on this object and its children, active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
            return default(T);
        }

        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled != value) { m_enabled = value; OnEnabledChanged(); } }
        }

        public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }

        internal virtual void OnEnabledChanged() { }
    }
}
