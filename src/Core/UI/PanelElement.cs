using System.Collections.Generic;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// The named references of one part of a panel.
    /// </summary>
    public class PanelElement : Dictionary<string, UnityEngine.Object>
    {
        public T GetReference<T>(string p_name) where T : UnityEngine.Object
        {
            return (T) this[p_name];
        }
    }
}
