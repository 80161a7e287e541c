/*
 * Raises OnAudioInitialized exactly once, on the first tick the scene gives this manager.
 * _initialized turns every later tick into a no-op, so a subscriber added after that first tick is
 * never called.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Audio.Logic
{
    public class SceneAudioManager : LogicManager<ISceneContainer>, ISceneAudioManager, ITickElement
    {
        private bool _initialized;

        public event Action OnAudioInitialized;

        public SceneAudioManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void TickElement()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;
            OnAudioInitialized?.Invoke();
        }
    }
}
