// Stand-in for the Unity engine: GameObject, its components, tags and activity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        /// <summary>
        /// Any string is taken as a tag, while Unity throws a UnityException when set to a tag not
        /// defined in its tag manager.
        /// </summary>
        public string tag = "Untagged";
        public bool isStatic;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            PlayerLoop.Register(this);
        }

        GameObject(string name, bool register)
        {
            this.name = name;
            if (register) PlayerLoop.Register(this);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value && activeInHierarchy) PlayerLoop.Wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // As in Unity, a GameObject holds one Renderer, and adding a second gives null.
        public Component AddComponent(Type type)
        {
            if (typeof(Renderer).IsAssignableFrom(type) && renderer != null) return null;
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (activeInHierarchy) PlayerLoop.Wake(c);
            return c;
        }

        public Component AddComponent(string className) { return AddComponent(PlayerLoop.FindType(className)); }

        public T GetComponent<T>() where T : class { return components.FirstOrDefault(c => c is T && c) as T; }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }

        public Component GetComponent(string className) { return GetComponent(PlayerLoop.FindType(className)); }

        public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(type, includeInactive, found);
            return found.ToArray();
        }

        void Collect(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.Where(c => type.IsInstanceOfType(c) && c));
            foreach (Transform child in transform) child.gameObject.Collect(type, includeInactive, found);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just gives null here, while Unity throws a UnityException for it.
            return PlayerLoop.Objects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.Objects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform) child.gameObject.DestroyNow();
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            if (transform.parent != null) transform.parent.children.Remove(transform);
            PlayerLoop.Unregister(this);
        }

        // Copies this object, its components (field by field) and its children.
        internal GameObject CloneTree(Transform parent)
        {
            GameObject copy = new GameObject(name, true);
            copy.tag = tag;
            copy.isStatic = isStatic;
            // The top copy is always active here, even from an inactive original, while Unity's
            // Instantiate keeps the original's active state; copied children keep their own.
            copy.active = parent == null || active;
            foreach (Component c in components)
            {
                Component clone = (Component)c.CloneFields();
                if (c is Transform)
                {
                    copy.transform = (Transform)clone;
                    copy.transform.children = new List<Transform>();
                    copy.transform.parentTransform = parent;
                    if (parent != null) parent.children.Add(copy.transform);
                }
                else if (c is MonoBehaviour)
                {
                    ((MonoBehaviour)clone).awoken = false;
                    ((MonoBehaviour)clone).started = false;
                }
                copy.Attach(clone);
            }
            foreach (Transform child in transform) child.gameObject.CloneTree(copy.transform);
            return copy;
        }
    }
}
