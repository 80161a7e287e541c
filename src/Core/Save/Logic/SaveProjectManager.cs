using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Save.Logic
{
    public class SaveProjectManager : LogicManager<IProjectContainer>, ISaveProjectManager
    {
        public event Func<int> OnGetGameDay;
        public event Action OnPostGameplayLoad;

        public SaveProjectManager(IProjectContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// Fills a register for each ref subscribed in the scene and records the game day.
        /// </summary>
        public SaveData Save(ISceneContainer p_scene)
        {
            SaveData save = new SaveData { GameDay = OnGetGameDay?.Invoke() ?? 0 };
            p_scene.GetElement<SaveSceneManager>(true).Save(save);
            return save;
        }

        internal void PostGameplayLoad()
        {
            OnPostGameplayLoad?.Invoke();
        }
    }
}
