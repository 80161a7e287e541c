/*
 * The container of one scene object, which knows its scene and its GameObject.
 */
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public interface IObjectContainer : IContainer
    {
        public ISceneContainer Scene { get; }
        public GameObject GameObject { get; }
    }
}
