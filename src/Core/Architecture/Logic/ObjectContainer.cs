/*
 * The container of one scene object. It stores the object's scene and GameObject, and the scene
 * ticks it after the scene's own elements.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    public class ObjectContainer : ElementContainer, IObjectContainer
    {
        public ISceneContainer Scene { get; }
        public GameObject GameObject { get; }

        public ObjectContainer(ISceneContainer p_scene, GameObject p_gameObject)
        {
            Scene = p_scene;
            GameObject = p_gameObject;
        }
    }
}
