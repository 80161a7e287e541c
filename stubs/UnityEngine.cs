// Stand-in for the Unity engine (UnityEngine), which no registry serves: only the members the module calls,
// plain. The host sets Time each frame; objects live until destroyed.
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// This stub removes the object at once, whereas Unity destroys it at the end of the
        /// current frame; a destroyed GameObject's children also stay in the live list here, while
        /// Unity destroys them with it.
        /// </summary>
        public static void Destroy(Object p_object)
        {
            if (p_object is GameObject gameObject)
                GameObject.Live.Remove(gameObject);
            else if (p_object is Component component)
                component.gameObject.Components.Remove(component);
        }

        /// <summary>
        /// This stub searches components only, so FindObjectsOfType&lt;GameObject&gt;() comes back
        /// empty, unlike Unity; it also has no active check, while Unity skips inactive objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.Live.SelectMany(x => x.Components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> Live = new();
        internal readonly List<Component> Components = new();

        public GameObject(string p_name)
        {
            name = p_name;
            Live.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();
        public GameObject gameObject => this;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => Components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This stub ignores p_includeInactive; Unity skips inactive children unless it is true.
        /// </summary>
        public T GetComponentInChildren<T>(bool p_includeInactive) where T : class =>
            GetComponent<T>() ?? transform.Children.Select(x => x.gameObject.GetComponentInChildren<T>(p_includeInactive))
                                                 .FirstOrDefault(x => x != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }
    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new();
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.Children.Remove(this);
                _parent = value;
                _parent?.Children.Add(this);
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
        public float farClipPlane;
    }

    public class Sprite : Object { }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Round(float f) => MathF.Round(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Time
    {
        /// <summary>
        /// These are settable fields here but read-only properties in Unity, so the host can drive
        /// them.
        /// </summary>
        public static float deltaTime;
        public static float realtimeSinceStartup;
    }

    public static class Random
    {
        private static System.Random _random = new();
        public static void InitState(int seed) => _random = new System.Random(seed);
        /// <summary>
        /// NextDouble never reaches 1, so this stub never returns the maximum, while Unity's float
        /// Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
    }

    public static class Shader
    {
        private static readonly Dictionary<string, float> _globals = new();
        public static void SetGlobalFloat(string name, float value) => _globals[name] = value;
        public static float GetGlobalFloat(string name) => _globals.GetValueOrDefault(name);
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] _keys;

        public AnimationCurve(params Keyframe[] keys) => _keys = keys;

        /// <summary>Linear between keys, held flat before the first and after the last.</summary>
        public float Evaluate(float time)
        {
            // Unity shapes the curve with each key's tangents rather than joining keys in straight
            // lines.
            int next = Array.FindIndex(_keys, x => x.time >= time);
            if (next <= 0)
                return next == 0 ? _keys[0].value : _keys[^1].value;

            Keyframe from = _keys[next - 1], to = _keys[next];
            return Mathf.Lerp(from.value, to.value, (time - from.time) / (to.time - from.time));
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    }

    public struct Vector2Int
    {
        public int x;
        public int y;

        public Vector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new() { w = 1f };
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _end;
        public WaitForSecondsRealtime(float time) => _end = Time.realtimeSinceStartup + time;
        public override bool keepWaiting => Time.realtimeSinceStartup < _end;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MinAttribute : Attribute { public MinAttribute(float min) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }
}
