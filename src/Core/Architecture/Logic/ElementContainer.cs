/*
 * Holds elements in the order they were added, in one list. GetElement returns the first element
 * assignable to T, and Tick calls TickElement on each ITickElement. Elements are never removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    public abstract class ElementContainer : IContainer
    {
        private readonly List<object> _elements = new List<object>();

        public T GetElement<T>(bool p_required = false)
        {
            // When the element is required and none is present, this throws instead of returning
            // default.
            if (p_required && !_elements.OfType<T>().Any())
            {
                throw new InvalidOperationException($"{GetType().Name} holds no {typeof(T).Name}");
            }

            // Gives null for reference types when nothing matches, or the default value for value
            // types.
            return _elements.OfType<T>().FirstOrDefault();
        }

        public void AddElement(object p_element)
        {
            _elements.Add(p_element);
        }

        protected void ForEachElement<T>(Action<T> p_action)
        {
            // Iterating a snapshot means elements added during the action are left out of this
            // pass and do not break the loop.
            foreach (T element in _elements.OfType<T>().ToArray())
            {
                p_action(element);
            }
        }

        public virtual void Tick()
        {
            ForEachElement<ITickElement>(x => x.TickElement());
        }
    }
}
