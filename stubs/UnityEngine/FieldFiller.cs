// Stand-in for the Unity engine (UnityEngine): not a Unity type, what a scene or prefab would hold. See the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Supplies, when a component is created, what Unity's deserializer would give its serialized fields (public or
    // [SerializeField]; not static, readonly, [NonSerialized] or [HideInInspector]) that are still null: "" for a string,
    // an empty array or List, a new [Serializable] object, a blank asset; a component or GameObject reference becomes the
    // component of that type on the owner's object or its nearest ancestor, else a new child named after the field carrying
    // it (a game component elsewhere in the scene, outside the list items below, is shared as the scene's controllers are,
    // but not a part of another object of the same kind, nor, for a part of a prefab instance, one outside it and what holds
    // it; a GameObject or Transform is always a new child; a field named *prefab* gets an object outside the scenes, as a
    // prefab asset is, with a RectTransform under a UI object); an array or List of an abstract component type gets one child of
    // each concrete subtype in the game's assembly (the one already on the owner's object or below, if any: lists are
    // filled after single references), and a single reference to an abstract component type the one concrete subtype,
    // where there is exactly one; a box the code shows and hides by the name its parts share (a GameObject x or xContainer)
    // holds the parts named x… (x, or x and a capital) made for the component in its section of the inspector (no [Header]
    // between them), not a part that is itself a box (…Container) nor those beside a box that lists a prefab's instances
    // (xPrefab).
    // New children are filled alike, down to MaxDepth levels.
    internal static class FieldFiller
    {
        const int MaxDepth = 8, MaxNesting = 6;
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, Type[]> subtypes = new Dictionary<Type, Type[]>();
        static readonly HashSet<Transform> pages = new HashSet<Transform>();
        static readonly Dictionary<Transform, Component> prefabOwners = new Dictionary<Transform, Component>();
        internal static readonly List<Type> instanceTypes = new List<Type>();

        internal static void Fill(Component c, int depth)
        {
            var made = Fields(c.GetType()).Where(f => f.GetValue(c) == null).ToArray();
            Fill(c, c.GetType(), c, depth, 0);
            foreach (var box in made.Where(f => f.FieldType == typeof(GameObject)))
            {
                var x = box.Name.EndsWith("Container") ? box.Name.Substring(0, box.Name.Length - "Container".Length) : box.Name;
                if (!(box.GetValue(c) is GameObject b) || made.Any(f => f.Name == x + "Prefab")) continue;
                foreach (var part in made.Where(f => f != box && f.Name.StartsWith(x, StringComparison.Ordinal) && !f.Name.EndsWith("Container")
                    && (f.Name.Length == x.Length || char.IsUpper(f.Name[x.Length])) && !Apart(box, f)))
                {
                    var t = part.GetValue(c) is GameObject go ? go.transform : (part.GetValue(c) as Component)?.transform;
                    if (t != null && t.parent == c.transform) t.SetParent(b.transform, false);
                }
            }
        }

        // Whether the inspector shows the two fields in different sections (a [Header] between them).
        static bool Apart(FieldInfo a, FieldInfo b)
        {
            var all = a.DeclaringType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).ToList();
            int i = all.IndexOf(a), j = all.IndexOf(b);
            return j < 0 || all.Skip(Math.Min(i, j) + 1).Take(Math.Abs(i - j)).Any(f => f.IsDefined(typeof(HeaderAttribute)));
        }

        static void Fill(object target, Type type, Component owner, int depth, int nesting)
        {
            foreach (var f in Fields(type))
                if (f.GetValue(target) == null)
                {
                    var v = Make(f, owner, depth, nesting);
                    if (v != null) f.SetValue(target, v);
                }
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized
                        && !f.IsDefined(typeof(HideInInspector)) && !f.FieldType.IsValueType));
            return fields[type] = list.OrderBy(f => f.FieldType.IsArray || f.FieldType.IsGenericType).ToArray();
        }

        static object Make(FieldInfo f, Component owner, int depth, int nesting)
        {
            Type t = f.FieldType;
            var name = f.Name;
            if (t == typeof(string)) return "";
            var element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (element != null)
            {
                var items = new List<object>();
                if (element.IsAbstract && typeof(Component).IsAssignableFrom(element) && owner != null && depth < MaxDepth)
                    foreach (var sub in Subtypes(element))
                    {
                        var item = owner.gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(c => c.GetType() == sub);
                        if (item == null)
                        {
                            var page = NewChild(owner, sub.Name);
                            pages.Add(page.transform);
                            item = page.AddComponents(depth + 1, sub)[0];
                        }
                        items.Add(item);
                    }
                if (!t.IsArray)
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var i in items) list.Add(i);
                    return list;
                }
                if (t.GetArrayRank() != 1) return null;
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            if (t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t))
            {
                if (owner == null) return null;
                var go = NewChild(owner, name);
                if (t == typeof(GameObject)) return go;
                return t == typeof(RectTransform) ? go.AddComponents(depth + 1, t)[0] : go.transform;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (owner == null) return null;
                for (var p = IsPrefab(name) ? null : owner.transform; p != null; p = p.parent)
                    foreach (var c in p.gameObject.components)
                        if (!ReferenceEquals(c, owner) && t.IsInstanceOfType(c)) return c;
                if (t.IsAbstract)
                {
                    var subs = Subtypes(t);
                    if (subs.Length > 1) subs = subs.Where(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
                    if (subs.Length != 1) return null;
                    t = subs[0];
                }
                if (!IsPrefab(name) && t.Assembly != typeof(Component).Assembly)
                {
                    var instance = InstanceOf(owner.transform);
                    foreach (var c in SceneRoot(owner.transform).gameObject.GetComponentsInChildren<Component>(true))
                        if (!ReferenceEquals(c, owner) && t.IsInstanceOfType(c) && !Below(c.transform, owner.transform) && !PartFor(c, f)
                            && (PageOf(c.transform) == null || PageOf(c.transform) == PageOf(owner.transform))
                            && (instance == null || c.transform == instance || Below(c.transform, instance) || Above(c.transform, instance))) return c;
                }
                return depth < MaxDepth ? NewChild(owner, name).AddComponents(depth + 1, t)[0] : null;
            }
            if (t.IsAbstract || t.IsInterface || nesting >= MaxNesting || typeof(Delegate).IsAssignableFrom(t) || typeof(YieldInstruction).IsAssignableFrom(t)) return null;
            object made;
            if (typeof(Object).IsAssignableFrom(t)) made = Object.NewInstance(t);
            else if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") ? t.GetConstructor(Type.EmptyTypes) != null
                : t.IsSerializable && !t.IsGenericType && t.Namespace?.StartsWith("System") != true) made = Object.NewInstance(t);
            else return null;
            Fill(made, t, owner, depth, nesting + 1);
            return made;
        }

        static GameObject NewChild(Component owner, string name)
        {
            var go = new GameObject(name);
            if (owner.transform is RectTransform) go.AddRaw(typeof(RectTransform), new List<Component>());
            if (IsPrefab(name))
            {
                go._scene = default;
                prefabOwners[go.transform] = owner;
                return go;
            }
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        static bool Below(Transform t, Transform owner)
        {
            for (t = t.parent; t != null; t = t.parent) if (t == owner) return true;
            return false;
        }

        // The list item (a page, a window, a view) the object is part of, if any.
        static Transform PageOf(Transform t)
        {
            while (t != null && !pages.Contains(t)) t = Up(t);
            return t;
        }

        // A prefab made for a field holds what it refers to in the scene of the object that holds it, as a template does.
        static Transform Up(Transform t) => t.parent ?? (prefabOwners.TryGetValue(t, out var o) ? o.transform : null);

        // The prefab instance (a prefab made for a field, or an object carrying one of instanceTypes) the object stands in, if any.
        static Transform InstanceOf(Transform t)
        {
            while (t != null && !prefabOwners.ContainsKey(t) && !t.gameObject.components.Any(c => instanceTypes.Any(i => i.IsInstanceOfType(c)))) t = Up(t);
            return t;
        }

        // Whether the object holds t, or holds what holds it.
        static bool Above(Transform above, Transform t)
        {
            for (t = Up(t); t != null; t = Up(t)) if (t == above) return true;
            return false;
        }

        static Transform SceneRoot(Transform t)
        {
            while (Up(t) != null) t = Up(t);
            return t;
        }

        // Whether the component is what a field of another object of the field's kind holds (each object has its own parts,
        // as each instance of a prefab has).
        static bool PartFor(Component c, FieldInfo f) => c.transform.parent is Transform p
            && p.gameObject.components.Any(o => f.DeclaringType.IsInstanceOfType(o) && Fields(o.GetType()).Any(x => ReferenceEquals(x.GetValue(o), c)));

        static bool IsPrefab(string name) => name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;

        static Type[] Subtypes(Type baseType)
        {
            if (subtypes.TryGetValue(baseType, out var found)) return found;
            var game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp") ?? baseType.Assembly;
            Type[] types;
            try { types = game.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
            return subtypes[baseType] = types.Where(x => baseType.IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters)
                .OrderBy(x => x.FullName, StringComparer.Ordinal).ToArray();
        }
    }
}
