// Stand-ins for Unity's packages that no registry serves: Localization, the render pipeline's Volume,
// the Visual Effect Graph and TextMeshPro. Only the members the module calls, plain.
using UnityEngine;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization
{
    public class Locale : ScriptableObject { }

    /// <summary>A text per locale, filled by the host as the string tables would be.</summary>
    public class LocalizedString : Dictionary<Locale, string>
    {
        public string GetLocalizedString() => this[LocalizationSettings.SelectedLocale];
    }
}

namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        public static Locale SelectedLocale;
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeProfile : ScriptableObject { }

    public class Volume : Behaviour
    {
        public float weight;
        public bool isGlobal;
        public VolumeProfile profile;
        public float priority;
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        private readonly Dictionary<string, float> _floats = new();
        public float GetFloat(string name) => _floats.GetValueOrDefault(name);
        public void SetFloat(string name, float value) => _floats[name] = value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public void SetText(string sourceText) => text = sourceText;
    }
}
