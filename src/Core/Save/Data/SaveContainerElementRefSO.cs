using UnityEngine;

namespace ElleLia.Core.Save.Data
{
    /// <summary>
    /// Names one register of a save; each subscriber saves into and loads from its own.
    /// </summary>
    public class SaveContainerElementRefSO : ScriptableObject
    {
    }
}
