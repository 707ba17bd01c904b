// Stand-in for the Unity engine: Object, Instantiate/Destroy and the messages (Awake, OnEnable...) sent by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// This gives the short type name, for example "Player (GameObject)", where Unity writes
        /// the full name, "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";

        private static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        #region Destroy
        public static void Destroy(Object obj)
        {
            if (Alive(obj) && !EngineHost.destroyQueue.Contains(obj)) EngineHost.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.dontDestroy = true;
        }

        // Runs OnDisable and OnDestroy and takes the object out of the world.
        internal static void DestroyNow(Object obj)
        {
            if (!Alive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    var nodes = go.Subtree();
                    if (go.activeInHierarchy) foreach (var n in nodes) foreach (var mb in n.Behaviours()) mb.Deactivate();
                    foreach (var n in nodes) foreach (var mb in n.Behaviours()) if (mb.awoken) Send(mb, "OnDestroy");
                    go.transform.parentT?.children.Remove(go.transform);
                    foreach (var n in nodes)
                    {
                        foreach (var c in n.components) Gone(c);
                        n.destroyed = true;
                        EngineHost.objects.Remove(n);
                    }
                    break;
                case Transform:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour m) { m.Deactivate(); if (m.awoken) Send(m, "OnDestroy"); }
                    c.gameObject.components.Remove(c);
                    Gone(c);
                    break;
                default:
                    if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); }
                    obj.destroyed = true;
                    break;
            }
        }

        private static void Gone(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); EngineHost.behaviours.Remove(mb); }
        }
        #endregion

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

        private static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            // For a ScriptableObject or other plain Object, MemberwiseClone makes a shallow copy,
            // so lists and arrays stay shared with the original, whereas Unity's
            // serialization-based copy duplicates them. A null original also reaches
            // MemberwiseClone and throws NullReferenceException here, where Unity throws
            // ArgumentException.
            if (original is not GameObject && original is not Component)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                Send(copy, "Awake");
                Send(copy, "OnEnable");
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            root.name = source.name + "(Clone)";
            var t = root.transform;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            if (placed) { t.position = position; t.rotation = rotation; }
            if (root.activeInHierarchy) foreach (var n in root.Subtree()) foreach (var mb in n.Behaviours()) mb.Activate();
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType()) { layer = source.layer, activeSelfValue = source.activeSelf };
            map[source] = go;
            foreach (var c in source.components)
            {
                var copy = c is Transform ? go.transform : go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var t = CloneTree(child.gameObject, map).transform;
                t.parentT = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();

        // Serialized fields: every field of the stand-in's own types, public or [SerializeField] ones of the game's.
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        // References into the cloned hierarchy point at the clones; lists and [Serializable] classes are copied.
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var clone) ? clone : o;
                case string: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
            }
            var type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null) return value;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
        #endregion

        #region Messages
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var method)) return method;
            for (var t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = method;
        }

        // Calls the message if the class has it; an exception is logged, as Unity does.
        internal static bool Send(object target, string name, object arg = null)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null) return false;
            try
            {
                var result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        #endregion
    }
}
