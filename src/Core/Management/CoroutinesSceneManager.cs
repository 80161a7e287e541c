/*
 * Runs coroutines by hand. Each coroutine is a stack of enumerators: when a yielded value is
 * itself an IEnumerator, it is pushed and runs to its end before the outer enumerator resumes. Any
 * other yielded value, such as null or a number, ends that coroutine's step for the frame.
 * StartCoroutine runs a coroutine up to its first such yield at once, and each tick then advances
 * it by one step.
 */
using System.Collections;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Management.Logic
{
    public class CoroutinesSceneManager : LogicManager<ISceneContainer>, ICoroutinesSceneManager, ITickElement
    {
        /// <summary>
        /// One stack per running coroutine; the top of each stack is the enumerator now running.
        /// </summary>
        private readonly List<Stack<IEnumerator>> _routines = new List<Stack<IEnumerator>>();

        public CoroutinesSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void StartCoroutine(IEnumerator p_routine, object p_owner)
        {
            Stack<IEnumerator> routine = new Stack<IEnumerator>();
            routine.Push(p_routine);

            // A routine that finishes without yielding is never stored.
            if (Step(routine))
            {
                _routines.Add(routine);
            }
        }

        public void TickElement()
        {
            // Iterates a snapshot, so a routine started during a tick is advanced no sooner than
            // the next tick.
            foreach (Stack<IEnumerator> routine in _routines.ToArray())
            {
                if (!Step(routine))
                {
                    _routines.Remove(routine);
                }
            }
        }

        /// <summary>
        /// Runs to the next frame wait; a yielded routine (such as a wait instruction) runs first. False once done.
        /// </summary>
        private static bool Step(Stack<IEnumerator> p_routine)
        {
            while (p_routine.Count > 0)
            {
                IEnumerator current = p_routine.Peek();
                // A finished enumerator is popped, and the outer one resumes within the same
                // frame.
                if (!current.MoveNext())
                {
                    p_routine.Pop();
                }
                else if (current.Current is IEnumerator inner)
                {
                    p_routine.Push(inner);
                }
                else
                {
                    // For example, yield return null stops here until the next tick.
                    return true;
                }
            }

            return false;
        }
    }
}
