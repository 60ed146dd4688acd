// Stand-in for the Unity engine: GameObject, with its hierarchy, components and active state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        /// <summary>
        /// live holds every GameObject constructed and not yet destroyed, and Find, the tag
        /// searches and Roots scan it. Active state comes from the own flag, the isAsset mark and
        /// the parents; RefreshActive compares it with the last value to tell PlayerLoop which
        /// components were activated or deactivated, then recurses into children, while DestroyNow
        /// sends deactivation and destruction itself.
        /// </summary>
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal Scene sceneHandle;
        bool active = true;
        bool wasActiveInHierarchy;
        Transform ownTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = PlayerLoop.buildingAsset > 0;
            sceneHandle = SceneManager.sceneBeingBuilt ?? SceneManager.GetActiveScene();
            live.Add(this);
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            ownTransform = rect ? new RectTransform() : new Transform();
            Attach(ownTransform);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            RefreshActive();
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Unity throws when a tag not defined in the project is set or searched for; this stub
        /// accepts any string, and the tag searches just find nothing for it.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Scene scene { get { return sceneHandle; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !active) return false;
                var p = ownTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            RefreshActive();
        }

        internal void SetSceneRecursive(Scene s)
        {
            sceneHandle = s;
            foreach (Transform child in ownTransform) child.gameObject.SetSceneRecursive(s);
        }

        // Runs Awake/OnEnable or OnDisable on this object and its children when activeInHierarchy changed.
        internal void RefreshActive()
        {
            bool now = activeInHierarchy;
            if (now != wasActiveInHierarchy)
            {
                wasActiveInHierarchy = now;
                foreach (var c in components.ToList())
                {
                    if (c.destroyed) continue;
                    if (now) PlayerLoop.OnComponentActivated(c);
                    else PlayerLoop.OnComponentDeactivated(c);
                }
            }
            foreach (Transform child in ownTransform.Children())
                child.gameObject.RefreshActive();
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            // Unity also adds the components named by RequireComponent on the new type; this stub
            // adds only the one asked for.
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) PlayerLoop.OnComponentActivated(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<object>().Cast<T>().ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            return found.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents(type));
            foreach (Transform child in ownTransform.Children())
                child.gameObject.CollectInChildren(type, includeInactive, found);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (var t = ownTransform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var found = new List<T>();
            for (var t = ownTransform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public bool CompareTag(string value) { return tag == value; }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        /// <summary>
        /// The options are ignored: with RequireReceiver Unity logs an error when no component has
        /// the method, while this stub stays silent.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                PlayerLoop.CallMessage(c, methodName, value);
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, value, options);
            foreach (Transform child in ownTransform.Children()) child.gameObject.BroadcastMessage(methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in Roots())
                {
                    if (root.name != parts[0]) continue;
                    if (parts.Length == 1) return root;
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return live.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

        internal static IEnumerable<GameObject> Roots()
        {
            return live.Where(g => !g.destroyed && !g.isAsset && g.transform.parent == null).ToList();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in ownTransform.Children().ToList()) child.gameObject.DestroyNow();
            bool wasActive = activeInHierarchy;
            foreach (var c in components.ToList())
            {
                if (wasActive) PlayerLoop.OnComponentDeactivated(c);
                PlayerLoop.OnComponentDestroyed(c);
            }
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            if (ownTransform.parent != null) ownTransform.parent.RemoveChild(ownTransform);
            live.Remove(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
