/*
 * Keeps one save callback for each ref. Subscribing loads at once when the scene came from a save
 * that has that ref. Save gives each subscribed ref a fresh register to fill. On the scene's first
 * tick, a loaded scene tells the project manager that gameplay has loaded.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    public class SaveSceneManager : LogicManager<ISceneContainer>, ISaveSceneManager, ITickElement
    {
        /// <summary>
        /// One callback per ref; subscribing the same ref again replaces its callback.
        /// </summary>
        private readonly Dictionary<SaveContainerElementRefSO, Action<ISaveRegisterController>> _savers =
            new Dictionary<SaveContainerElementRefSO, Action<ISaveRegisterController>>();
        private readonly SaveData _loaded;
        private bool _started;

        public SaveSceneManager(ISceneContainer p_container, SaveData p_loaded) : base(p_container)
        {
            _loaded = p_loaded;
        }

        public void SubscribeRegister(SaveContainerElementRefSO p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            _savers[p_ref] = p_save;

            // A ref missing from the save, or a new game, gets no load call.
            if (_loaded != null && _loaded.Registers.TryGetValue(p_ref, out SaveRegister register))
            {
                p_load(register);
            }
        }

        public void UnsubscribeRegister(SaveContainerElementRefSO p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            // Removes by ref alone, whatever callbacks are passed.
            _savers.Remove(p_ref);
        }

        internal void Save(SaveData p_save)
        {
            foreach (KeyValuePair<SaveContainerElementRefSO, Action<ISaveRegisterController>> saver in _savers)
            {
                // A fresh register for each save, so no values from an earlier save carry over.
                SaveRegister register = new SaveRegister();
                saver.Value(register);
                // Overwrites any register the SaveData already holds for this ref.
                p_save.Registers[saver.Key] = register;
            }
        }

        /// <summary>
        /// A loaded scene tells the project on its first frame.
        /// </summary>
        public void TickElement()
        {
            if (_started)
            {
                return;
            }

            _started = true;
            // A new game, with no loaded save, raises nothing.
            if (_loaded != null)
            {
                Container.Project.GetElement<SaveProjectManager>(true).PostGameplayLoad();
            }
        }
    }
}
