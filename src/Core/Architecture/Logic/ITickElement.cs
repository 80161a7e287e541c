namespace ElleLia.Core.Architecture.Logic
{
    public interface ITickElement
    {
        /// <summary>
        /// Called once a frame by the container holding the element.
        /// </summary>
        public void TickElement();
    }
}
