/*
 * Unity component that, when installed, creates a RainObjectManager for its container with the
 * camera far-plane offset; it requires a VisualEffect on its GameObject.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.DateTime.Logic;
using UnityEngine;
using UnityEngine.VFX;

namespace ElleLia.VF.DateTime.Logic
{
    [RequireComponent(typeof(VisualEffect))]
    public class RainObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private float _cameraFarOffset = 0.9f;

        public override void Install()
        {
            new RainObjectManager(Container, _cameraFarOffset);
        }
    }
}
