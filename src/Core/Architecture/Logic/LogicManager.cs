using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// Base of every manager: constructing one adds it to the container handed in.
    /// </summary>
    public abstract class LogicManager<T> where T : IContainer
    {
        protected T Container { get; }

        protected LogicManager(T p_container)
        {
            Container = p_container;
            Container.AddElement(this);
        }
    }
}
