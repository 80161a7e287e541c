/*
 * Builds a scene in a fixed order: first its core managers, then the bindings of the Zenject
 * installers, then a container for each object that has an ObjectInstaller. Only after that does
 * it call InitializeElement on every scene logic manager. By then every manager and object
 * container exists, so initialization may look any of them up. Tick runs the scene's own elements
 * first and then each object container.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Audio.Logic;
using ElleLia.Core.Management.Logic;
using ElleLia.VF.Save.Logic;
using Zenject;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// One loaded scene: its managers come from the installers, its objects get containers of their own, and
    /// the host ticks it once a frame.
    /// </summary>
    public class SceneContainer : ElementContainer, ISceneContainer
    {
        /// <summary>
        /// Object containers, kept in the order the scene found them.
        /// </summary>
        private readonly List<ObjectContainer> _objects = new List<ObjectContainer>();

        public IProjectContainer Project { get; }

        /// <param name="p_save">The save to load from, or null for a new game.</param>
        public SceneContainer(IProjectContainer p_project, IEnumerable<ScriptableObjectInstaller> p_installers, SaveData p_save = null)
        {
            Project = p_project;
            // The save manager is created first and keeps p_save, so later code can subscribe and
            // load at once.
            new SaveSceneManager(this, p_save);
            new CoroutinesSceneManager(this);
            new SceneAudioManager(this);

            DiContainer diContainer = new DiContainer();
            // Binds this scene as ISceneContainer, so the installers' bindings can receive it.
            diContainer.Bind<ISceneContainer>().FromInstance(this);
            foreach (ScriptableObjectInstaller installer in p_installers)
            {
                installer.Container = diContainer;
                installer.InstallBindings();
            }

            // Zenject creates the bindings marked NonLazy here; scene managers built this way can
            // add themselves to the scene.
            diContainer.ResolveRoots();

            ObjectContainerInstaller[] objectInstallers = UnityEngine.Object.FindObjectsOfType<ObjectContainerInstaller>();
            foreach (ObjectInstaller objectInstaller in UnityEngine.Object.FindObjectsOfType<ObjectInstaller>())
            {
                ObjectContainer objectContainer = new ObjectContainer(this, objectInstaller.gameObject);
                objectInstaller.ObjectContainer = objectContainer;
                _objects.Add(objectContainer);

                // Installers are matched to an object by GameObject. An installer on an object
                // without an ObjectInstaller never runs.
                foreach (ObjectContainerInstaller installer in objectInstallers.Where(x => x.gameObject == objectInstaller.gameObject))
                {
                    installer.Container = objectContainer;
                    installer.Install();
                }
            }

            // Runs last, after every object container is installed.
            ForEachElement<ILogicManager<ISceneContainer>>(x => x.InitializeElement());
        }

        public override void Tick()
        {
            base.Tick();
            // Object containers tick after every scene element, in the order they were found.
            _objects.ForEach(x => x.Tick());
        }

        public void Dispose()
        {
            // Only the scene's own logic managers are disposed here.
            ForEachElement<ILogicManager<ISceneContainer>>(x => x.DisposeElement());
        }
    }
}
