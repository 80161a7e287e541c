/*
 * A manager that the scene initializes after everything is installed, disposes on Dispose, and
 * ticks.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    public interface ILogicManager<T> : ITickElement where T : IContainer
    {
        public void InitializeElement();
        public void DisposeElement();
    }
}
