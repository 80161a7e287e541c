using System.Collections;

namespace ElleLia.Core.Management.Logic
{
    public interface ICoroutinesSceneManager
    {
        /// <summary>
        /// Runs the routine to its first yield at once, then a step each frame.
        /// </summary>
        public void StartCoroutine(IEnumerator p_routine, object p_owner);
    }
}
