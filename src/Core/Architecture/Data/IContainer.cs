namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// Holds the elements (managers) of a project, scene or object.
    /// </summary>
    public interface IContainer
    {
        /// <summary>
        /// The first element that is a T; null when absent and not required, an error when required.
        /// </summary>
        public T GetElement<T>(bool p_required = false);
        public void AddElement(object p_element);
    }
}
