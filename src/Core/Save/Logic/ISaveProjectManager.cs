/*
 * Events of the project save manager: one supplies the game day, one signals a finished load.
 */
using System;

namespace ElleLia.VF.Save.Logic
{
    public interface ISaveProjectManager
    {
        public event Func<int> OnGetGameDay;
        public event Action OnPostGameplayLoad;
    }
}
