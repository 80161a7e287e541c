using System;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    public interface ISaveSceneManager
    {
        /// <summary>
        /// When the scene was loaded from a save, p_load runs at once with the ref's register.
        /// </summary>
        public void SubscribeRegister(SaveContainerElementRefSO p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
        public void UnsubscribeRegister(SaveContainerElementRefSO p_ref, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
    }
}
