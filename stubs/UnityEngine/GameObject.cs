// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene _scene;
        internal bool dying;
        bool changing;
        bool _active = true;

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string can be assigned to this tag, and CompareTag then just compares strings. Unity
        /// throws when a tag is set that the project does not define.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any number is accepted as the layer. Unity's layer setter accepts only 0 to 31 and logs
        /// an error for any other value.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Transform()) { }

        // As a scene or prefab holds them: every component is added, then filled, then awoken.
        public GameObject(string name, params Type[] components) : this(name) => AddComponents(0, components);

        GameObject(string name, Transform transform)
        {
            _name = name;
            _scene = SceneManager.GetActiveScene();
            Attach(transform);
            this.transform = transform;
        }

        public GameObject gameObject => this;
        public Scene scene => transform.root.gameObject._scene;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // As in Unity, an object can't be (de)activated again by what its own (de)activation calls.
        public void SetActive(bool value)
        {
            if (_active == value) return;
            if (changing)
            {
                Debug.LogError("GameObject is already being activated or deactivated.");
                return;
            }
            _active = value;
            changing = true;
            try { LifeCycle.Refresh(this); }
            finally { changing = false; }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name)
        {
            var path = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var go in live.OfType<GameObject>().Where(g => g.transform.parent == null && g.activeInHierarchy && g.scene.IsValid()))
            {
                if (go._name != path[0]) continue;
                var t = path.Length > 1 ? go.transform.Find(path[1]) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return live.OfType<GameObject>().FirstOrDefault(g => path.Length == 1 && g._name == name && g.activeInHierarchy && g.scene.IsValid());
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => AddComponents(0, type)[0];

        // The filler's depth of what is added: 0 for what the game or the player adds.
        internal Component[] AddComponents(int depth, params Type[] types)
        {
            LifeCycle.Begin();
            try
            {
                var added = new List<Component>();
                var result = Array.ConvertAll(types, t => AddRaw(t, added));
                foreach (var c in added) FieldFiller.Fill(c, depth);
                LifeCycle.Refresh(this);
                return result;
            }
            finally { LifeCycle.End(); }
        }

        // Adds type (and what it requires) without filling or waking; each new component is appended to added.
        internal Component AddRaw(Type type, List<Component> added)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddRaw(r.m_Type0, added);
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform rt) return rt;
                var old = transform;
                var rect = new RectTransform();
                rect.TakeOver(old);
                components[components.IndexOf(old)] = rect;
                rect.gameObject = this;
                transform = rect;
                old.DestroyNow();
                return rect;
            }
            var c = (Component)NewInstance(type);
            Attach(c);
            added.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => InChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren<T>(includeInactive).ToArray();

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.components.OfType<T>()) return c;
            return default;
        }

        IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in components.OfType<T>()) yield return c;
            foreach (var child in transform.children.ToArray())
                foreach (var c in child.gameObject.InChildren<T>(includeInactive)) yield return c;
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var g = new GameObject(_name, (Transform)NewInstance(transform.GetType())) { tag = tag, layer = layer, _active = _active };
            map[this] = g;
            map[transform] = g.transform;
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                var copy = (Component)NewInstance(c.GetType());
                g.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in transform.children)
                child.gameObject.CloneTree(map).transform.SetParent(g.transform, false);
            return g;
        }

        // As in Unity: the whole tree is disabled (OnDisable), then each awoken behaviour gets OnDestroy, then all is gone.
        internal override void DestroyNow()
        {
            if (destroyed) return;
            var tree = new List<GameObject>();
            Collect(tree);
            foreach (var g in tree) g.dying = true;
            foreach (var g in tree)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour b) LifeCycle.Reconcile(b);
            transform.SetParent(null, false);
            foreach (var g in tree)
            {
                foreach (var c in g.components.ToArray()) c.DestroyNow();
                g.destroyed = true;
                live.Remove(g);
            }
        }

        void Collect(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (var child in transform.children) child.gameObject.Collect(tree);
        }
    }
}
