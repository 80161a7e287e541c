namespace ElleLia.Core.Save.Logic
{
    public interface ILoadRegisterController
    {
        /// <summary>
        /// The type read must be the one written.
        /// </summary>
        public T GetValue<T>(uint p_key);
    }
}
