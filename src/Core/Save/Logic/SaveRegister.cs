/*
 * One register's values by key. SetValue overwrites, and GetValue throws on a missing key or on a
 * cast to a type other than the one stored.
 */
using System.Collections.Generic;

namespace ElleLia.Core.Save.Logic
{
    public class SaveRegister : ISaveRegisterController, ILoadRegisterController
    {
        private readonly Dictionary<uint, object> _values = new Dictionary<uint, object>();

        public void SetValue<T>(uint p_key, T p_value)
        {
            _values[p_key] = p_value;
        }

        public T GetValue<T>(uint p_key)
        {
            return (T) _values[p_key];
        }
    }
}
