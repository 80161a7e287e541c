using System;

namespace ElleLia.Core.Audio.Logic
{
    public interface ISceneAudioManager
    {
        /// <summary>
        /// Raised once, on the scene's first frame.
        /// </summary>
        public event Action OnAudioInitialized;
    }
}
