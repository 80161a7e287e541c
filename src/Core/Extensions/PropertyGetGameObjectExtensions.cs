using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using GameCreator.Runtime.Common;

namespace ElleLia.Core.Extensions
{
    public static class PropertyGetGameObjectExtensions
    {
        /// <summary>
        /// The container of the object the property gives; the object needs an ObjectInstaller.
        /// </summary>
        public static IObjectContainer GetContainer(this PropertyGetGameObject p_property, Args p_args)
        {
            return p_property.Get(p_args).GetComponent<ObjectInstaller>().ObjectContainer;
        }
    }
}
