/*
 * Zenject installer asset binding a single WeatherSceneManager with this config, exposed by its
 * interfaces and own type and created eagerly through NonLazy.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.VF.DateTime.Logic
{
    [CreateAssetMenu(menuName = "Installers/Date Time/Weather Scene Installer")]
    public class WeatherSceneInstallerSO : ScriptableObjectInstaller
    {
        [SerializeField] private WeatherSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<WeatherSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
