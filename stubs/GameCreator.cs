// Stand-in for Game Creator's visual scripting runtime, which no registry serves: conditions and instructions
// run on Args, and properties read the object or the number they are set to.
using GameCreator.Runtime.Characters;
using UnityEngine;

namespace GameCreator.Runtime.Common
{
    public class Args
    {
        public Args(GameObject self, GameObject target) => (Self, Target) = (self, target);

        public GameObject Self { get; }
        public GameObject Target { get; }
    }

    public class PropertyGetGameObject
    {
        private readonly Func<Args, GameObject> _get;
        public PropertyGetGameObject(Func<Args, GameObject> get) => _get = get;
        public GameObject Get(Args args) => _get(args);
    }

    public static class GetGameObjectSelf
    {
        public static PropertyGetGameObject Create() => new(x => x.Self);
    }

    [Serializable]
    public class PropertyGetInteger
    {
        private readonly int _value;
        public PropertyGetInteger() { }
        public PropertyGetInteger(int value) => _value = value;
        /// <summary>
        /// Ignores args and returns the set number, where Game Creator evaluates the chosen source.
        /// </summary>
        public int Get(Args args) => _value;
    }

    public class IconVector3 { }

    public static class ColorTheme
    {
        public enum Type { TextLight, Teal }
    }

    [AttributeUsage(AttributeTargets.Class)] public class VersionAttribute : Attribute { public VersionAttribute(int major, int minor, int patch) { } }
    [AttributeUsage(AttributeTargets.Class)] public class TitleAttribute : Attribute { public TitleAttribute(string title) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CategoryAttribute : Attribute { public CategoryAttribute(string category) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ImageAttribute : Attribute { public ImageAttribute(Type icon, ColorTheme.Type color) { } }
}

namespace GameCreator.Runtime.Characters
{
    /// <summary>The object that the host marks as the player.</summary>
    public static class ShortcutPlayer
    {
        public static GameObject Instance;
    }

    public static class GetGameObjectPlayer
    {
        public static GameCreator.Runtime.Common.PropertyGetGameObject Create() => new(x => ShortcutPlayer.Instance);
    }
}

namespace GameCreator.Runtime.VisualScripting
{
    using GameCreator.Runtime.Common;

    [Serializable]
    public abstract class Condition
    {
        protected abstract string Summary { get; }
        protected abstract bool Run(Args args);
        public bool Check(Args args) => Run(args);
    }

    [Serializable]
    public abstract class Instruction
    {
        public abstract string Title { get; }
        protected abstract Task Run(Args args);

        public Task Schedule(Args args) => Run(args);

        /// <summary>Yields until the function is true.</summary>
        protected async Task Until(Func<bool> function)
        {
            while (!function())
                await Task.Yield();
        }
    }
}
