// Stand-in for the Unity engine: objects, components, time and UI events.
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        private bool destroyed;

        public string name;

        /// <summary>
        /// Marks the object dead at once, so == null is true immediately; Unity destroys it only
        /// after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => obj.destroyed = true;

        // As in Unity, a destroyed object, or a component of one, equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
        public static bool operator !=(Object a, Object b) => !(a == b);

        private static bool Dead(Object o) => o is null || o.destroyed || (o is Component c && c.gameObject.destroyed);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = [];

        public GameObject(string name) => this.name = name;

        public Transform transform => field ??= new Transform { gameObject = this };

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// includeInactive is ignored, because this stub has no inactive objects.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive) where T : class =>
            GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>(includeInactive);
    }

    public class Transform : Component { public Transform parent; }

    public class MonoBehaviour : Component { }

    public static class Mathf { public static int Max(int a, int b) => Math.Max(a, b); }

    public static class Time
    {
        private static readonly long start = Environment.TickCount64;

        /// <summary>
        /// Reads the clock on each call, unlike Unity, which keeps one value for the whole frame.
        /// </summary>
        public static float unscaledTime => (Environment.TickCount64 - start) / 1000f;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton { Left, Right }

        public InputButton button;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour { }
}
