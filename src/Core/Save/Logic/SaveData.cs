using System.Collections.Generic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    /// <summary>
    /// One saved game: a register per subscribed ref and the game day it was saved on.
    /// </summary>
    public class SaveData
    {
        public int GameDay;
        public readonly Dictionary<SaveContainerElementRefSO, SaveRegister> Registers = new Dictionary<SaveContainerElementRefSO, SaveRegister>();
    }
}
