// Stand-in for the Unity engine (UnityEngine): only what the game calls. See ../README.md.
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
        bool _active = true;

        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Transform()) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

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

        public void SetActive(bool value) => _active = value;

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

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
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

        internal override void DestroyNow()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            transform.SetParent(null, false);
            foreach (var c in components.ToArray()) c.DestroyNow();
            base.DestroyNow();
        }
    }
}
