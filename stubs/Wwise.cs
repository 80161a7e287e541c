// Stand-in for the Wwise audio integration (AK.Wwise), which no registry serves: a state records itself as
// its group's current one, so a run can read what was set.
namespace AK.Wwise
{
    [Serializable]
    public class State
    {
        public static readonly Dictionary<string, State> Current = new();

        public string GroupName;
        public string Name;

        public void SetValue() => Current[GroupName] = this;
    }
}
