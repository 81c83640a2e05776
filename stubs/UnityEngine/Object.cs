// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal string _name = "";
        internal bool destroyed;

        public Object() { live.Add(this); }

        public string name
        {
            get => this is Component c && c.gameObject is GameObject g ? g._name : _name;
            set { if (this is Component c && c.gameObject is GameObject g) g._name = value; else _name = value; }
        }

        public override string ToString() => IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);
        public override int GetHashCode() => base.GetHashCode();

        static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => IsAlive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool aa = IsAlive(a), ba = IsAlive(b);
            return aa && ba ? ReferenceEquals(a, b) : aa == ba;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (IsAlive(obj)) pendingDestroy.Add((obj, Time.time + t));
        }

        /// <summary>
        /// A Transform is skipped here without a message. Unity logs the same error that Destroy
        /// gives.
        /// </summary>
        public static void DestroyImmediate(Object obj) { if (IsAlive(obj) && !(obj is Transform)) obj.DestroyNow(); }

        // The frame loop's end-of-frame step: destroys what Destroy asked for and is due.
        internal static void FlushDestroyed()
        {
            var due = pendingDestroy.Where(p => p.at <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.at <= Time.time);
            foreach (var p in due) DestroyImmediate(p.obj);
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
            live.Remove(this);
        }

        /// <summary>
        /// For a child object, the whole root moves to the DontDestroyOnLoad scene, with no
        /// message. Unity warns that DontDestroyOnLoad only works for root GameObjects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._scene = SceneManager.dontDestroyOnLoad;
        }

        public static T FindObjectOfType<T>() where T : Object => live.OfType<T>().FirstOrDefault(InActiveScene);
        public static T[] FindObjectsOfType<T>() where T : Object => live.OfType<T>().Where(InActiveScene).ToArray();

        static bool InActiveScene(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            return go == null ? !(o is Component) : go.activeInHierarchy && go.scene.IsValid();
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, true);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original, null, true);
            var t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // The copy shares every reference field with the original. For example, a copied
                // Material keeps the same texture, offset and scale tables, so a SetTexture on one
                // shows on both. Unity's copy of such an asset is independent of its source.
                var c = (Object)original.MemberwiseClone();
                live.Add(c);
                c._name = original._name + "(Clone)";
                return (T)c;
            }
            // The copies are filled (only what is still null) and then awoken, if active, before Instantiate returns.
            LifeCycle.Begin();
            try
            {
                var map = new Dictionary<Object, Object>();
                var copy = go.CloneTree(map);
                foreach (var pair in map)
                    if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map, 0);
                copy._name = go._name + "(Clone)";
                copy._scene = SceneManager.GetActiveScene();
                var wasPos = go.transform.position;
                var wasRot = go.transform.rotation;
                copy.transform.SetParent(parent, false);
                if (instantiateInWorldSpace) { copy.transform.position = wasPos; copy.transform.rotation = wasRot; }
                foreach (var o in map.Values)
                    if (o is Component c && !(o is Transform)) FieldFiller.Fill(c, 0);
                LifeCycle.Refresh(copy);
                return (T)map[original];
            }
            finally { LifeCycle.End(); }
        }

        // Unity's copy of serialized data: references into the copied tree point at the copies; arrays, lists and
        // serializable classes are copied; fields Unity does not serialize keep what the new object's constructor gave them.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(type))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth + 1));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: case Delegate _: return v;
            }
            var type = v.GetType();
            if (depth > 10 || type.IsPrimitive || type.IsEnum) return v;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map, depth));
                return list;
            }
            if (!IsSerializedType(type)) return v;
            var clone = type.IsValueType ? v : NewInstance(type);
            CopyFields(v, clone, type, map, depth);
            return clone;
        }

        internal static object NewInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return FormatterServices.GetUninitializedObject(type); }
        }

        static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static bool HoldsDelegates(Type t) => typeof(Delegate).IsAssignableFrom(t) || t.IsArray && HoldsDelegates(t.GetElementType())
            || t.IsGenericType && t.GetGenericArguments().Any(HoldsDelegates);

        static bool IsSerializedType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializedType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializedType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngineType(t)
                || t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
        }

        // The engine's own types keep all their state; the game's follow Unity's rule (public or [SerializeField],
        // not static, readonly or [NonSerialized], of a serializable type); delegates, as runtime listeners, are not copied.
        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (IsEngineType(t) && !HoldsDelegates(f.FieldType)
                            || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializedType(f.FieldType))));
                return fieldCache[type] = list.ToArray();
            }
        }
    }
}
