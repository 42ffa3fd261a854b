// Stand-in for the game engine's object model: Object, GameObject, Component and Behaviour. Objects
// live in the one world that Engine runs; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This Object does not override == or !=, so a destroyed object does not compare equal to null
    /// here as it does in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>Keeps the object's root and its children across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Given a child object, this marks the child's root, unlike Unity, which accepts only
            // root objects or their components and warns otherwise.
            go.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool keptOnLoad;

        /// <summary>
        /// This is a plain field, so any string can be set here, unlike Unity, which throws when
        /// assigning a tag the project does not define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        /// <summary>A RectTransform among the types makes the object a UI object.</summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.Objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
                AddComponent(type);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is Collider2D collider) Physics2D.Colliders.Add(collider);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Behaviours.Add(behaviour);
                if (activeInHierarchy) behaviour.Wake();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        internal IEnumerable<Component> Components => components.ToArray();

        /// <summary>
        /// Any string is simply compared here, unlike Unity, which reports an error for a tag the
        /// project does not define.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = transform.Tree().Select(t => (t.gameObject, t.gameObject.activeInHierarchy)).ToList();
            active = value;
            foreach (var (go, was) in before)
                if (go.activeInHierarchy != was) go.ActivationChanged();
        }

        void ActivationChanged()
        {
            foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>())
            {
                if (activeInHierarchy) behaviour.Wake();
                else behaviour.Sleep();
            }
        }

        /// <summary>The first active object with the tag, in the order they were made.</summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        /// <summary>Its scripts get OnDisable, then OnDestroy if they woke, and their coroutines end; so do its children's.</summary>
        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.Children) child.gameObject.DestroyTree();
            if (activeInHierarchy)
                foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>()) behaviour.Sleep();
            foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().Where(b => b.awoken)) behaviour.Send("OnDestroy");
            foreach (Component component in components) component.destroyed = true;
            destroyed = true;
            transform.parent = null;
            Engine.Objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EnabledChanged();
            }
        }

        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;

        internal virtual void EnabledChanged() { }
    }
}
