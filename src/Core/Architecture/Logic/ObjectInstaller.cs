using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// Marks a scene object that gets its own container when the scene starts.
    /// </summary>
    public class ObjectInstaller : MonoBehaviour
    {
        public IObjectContainer ObjectContainer { get; internal set; }
    }
}
