// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject with their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool activeSelfValue = true, dontDestroy;

        public int layer { get; set; }
        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var rect = components.Any(typeof(RectTransform).IsAssignableFrom);
            Attach(rect ? new RectTransform() : new Transform());
            EngineHost.objects.Add(this);
            foreach (var type in components) if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            return c;
        }

        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            return list;
        }

        internal List<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>().ToList();

        // Runs a change of activeSelf or parent, then Awake/OnEnable or OnDisable where activeInHierarchy changed.
        internal void Transition(Action change)
        {
            var nodes = Subtree();
            var before = nodes.Select(n => n.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].activeInHierarchy == before[i]) continue;
                foreach (var mb in nodes[i].Behaviours())
                    if (before[i]) { mb.Deactivate(); mb.StopAllCoroutines(); }
                    else mb.Activate();
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue != value) Transition(() => activeSelfValue = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) && transform is not RectTransform ? transform.ToRect() : null;
            foreach (var require in type.GetCustomAttributes<RequireComponent>(true))
                foreach (var needed in require.types)
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (activeInHierarchy && c is MonoBehaviour mb) mb.Activate();
            return c;
        }

        #region GetComponent
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => GetComponent(typeof(T)) is T c ? c : default;
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Subtree().Where(n => includeInactive || n.activeInHierarchy).SelectMany(n => n.GetComponents<T>()).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        #endregion

        // Calls the method on every MonoBehaviour of an active object (also disabled ones, as Unity's physics messages do).
        public void SendMessage(string methodName, object value = null)
        {
            if (activeInHierarchy) foreach (var mb in Behaviours()) Send(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy)
                    if (value) mb.Activate(); else mb.Deactivate();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnabled;

        public static void print(object message) => Debug.Log(message);

        internal void Activate()
        {
            if (!awoken) { awoken = true; Send(this, "Awake"); }
            if (enabledValue && !onEnabled && !destroyed && go.activeInHierarchy) { onEnabled = true; Send(this, "OnEnable"); }
        }

        internal void Deactivate()
        {
            if (onEnabled) { onEnabled = false; Send(this, "OnDisable"); }
        }

        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineHost.coroutines.Add(c);
            c.Run();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in EngineHost.coroutines) if (c.owner == this && c.root == routine) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineHost.coroutines) if (c.owner == this) c.done = true;
        }
        #endregion
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Send(so, "Awake");
            Send(so, "OnEnable");
            return so;
        }
    }
}
