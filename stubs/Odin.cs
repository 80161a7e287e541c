// Stand-in for the Odin inspector attributes and editor, which no registry serves: drawing an object runs its
// fields' OnInspectorInit methods and returns the info box messages whose condition member is true.
using System.Reflection;

namespace Sirenix.OdinInspector
{
    public enum InfoMessageType { None, Info, Warning, Error }

    [AttributeUsage(AttributeTargets.Field)]
    public class OnInspectorInitAttribute : Attribute
    {
        public readonly string Action;
        public OnInspectorInitAttribute(string action) => Action = action;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class InfoBoxAttribute : Attribute
    {
        public readonly string Message;
        public readonly string VisibleIf;

        public InfoBoxAttribute(string message, InfoMessageType infoMessageType, string visibleIfMemberName) =>
            (Message, VisibleIf) = (message, visibleIfMemberName);
    }
}

namespace Sirenix.OdinInspector.Editor
{
    public static class Inspector
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Draws the object's fields and returns the messages shown.</summary>
        public static List<string> Draw(object target)
        {
            List<string> shown = new();
            foreach (FieldInfo field in target.GetType().GetFields(Members))
            {
                foreach (OnInspectorInitAttribute init in field.GetCustomAttributes<OnInspectorInitAttribute>())
                    Call(target, init.Action);

                shown.AddRange(field.GetCustomAttributes<InfoBoxAttribute>()
                                    .Where(x => (bool)Call(target, x.VisibleIf))
                                    .Select(x => x.Message));
            }

            return shown;
        }

        private static object Call(object target, string member) => target.GetType().GetMethod(member, Members).Invoke(target, null);
    }
}
