/*
 * The write side of a save register: it stores a value under a key.
 */
namespace ElleLia.Core.Save.Logic
{
    public interface ISaveRegisterController
    {
        public void SetValue<T>(uint p_key, T p_value);
    }
}
