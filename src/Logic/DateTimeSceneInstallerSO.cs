/*
 * A Zenject installer asset that registers the scene date-time manager under its interface,
 * passing the configured asset to its constructor.
 */
using ElleLia.VF.DateTime.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.DateTime.Logic
{
    [CreateAssetMenu(fileName = "DateTime_Scene_Installer", menuName = "Installers/Date Time/DateTime Scene Installer")]
    public class DateTimeSceneInstallerSO : ScriptableObjectInstaller
    {
        [SerializeField] private DateTimeSceneConfigSO _config;

        public override void InstallBindings()
        {
            // AsSingle shares one manager across the container. NonLazy builds it when the
            // container is built, so its constructor subscriptions exist before anything first
            // asks for it.
            _ = Container.Bind<IDateTimeSceneManager>()
                        .To<DateTimeSceneManager>()
                        .AsSingle()
                        .WithArguments(_config)
                        .NonLazy();
        }
    }
}
