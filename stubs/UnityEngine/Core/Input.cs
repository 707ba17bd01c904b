// Stand-in for the Unity engine: Input (keys and touches set by EngineHost) and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, KeypadEnter,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new(), down = new(), nextDown = new();
        internal static readonly List<Touch> current = new(), next = new();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => current.Count;
        public static Touch GetTouch(int index) => current[index];

        // At the start of a frame: what the host pressed or touched since the last one.
        internal static void NextFrame()
        {
            down.Clear(); down.UnionWith(nextDown); nextDown.Clear();
            current.Clear(); current.AddRange(next); next.Clear();
        }

        internal static void Clear()
        {
            held.Clear(); nextDown.Clear(); next.Clear();
            NextFrame();
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped in this stub, while Unity keeps it in the attribute's public
        /// header field.
        /// </summary>
        public HeaderAttribute(string header) { }
        public int order { get; set; }
    }

    /// <summary>
    /// Tooltip, Range and TextArea here discard their constructor arguments, unlike Unity, where
    /// they are kept in public fields (tooltip, min and max, minLines and maxLines).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type type, Type type2 = null, Type type3 = null) => types = new[] { type, type2, type3 };
    }
}

namespace UnityEngine.Serialization
{
    // Scripts import this namespace; the attribute keeps a field's old serialized name.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
