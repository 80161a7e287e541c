// Stand-in for Zenject (and its ModestTree helpers), which no registry serves: bindings built as single
// instances, their constructor arguments taken from WithArguments by type and the rest from the container.
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public abstract class ScriptableObjectInstaller : ScriptableObject
    {
        public DiContainer Container { get; set; }
        public abstract void InstallBindings();
    }

    public class Binder
    {
        internal readonly Type[] Contracts;
        internal Type Concrete;
        internal object[] Arguments = Array.Empty<object>();
        internal object Instance;
        internal bool IsNonLazy;

        internal Binder(Type concrete, params Type[] contracts) => (Concrete, Contracts) = (concrete, contracts);

        public Binder To<T>()
        {
            Concrete = typeof(T);
            return this;
        }

        /// <summary>Every binding here is built once and kept.</summary>
        public Binder AsSingle() => this;

        public Binder WithArguments(params object[] arguments)
        {
            Arguments = arguments;
            return this;
        }

        public Binder NonLazy()
        {
            IsNonLazy = true;
            return this;
        }

        public Binder FromInstance(object instance)
        {
            Instance = instance;
            return this;
        }
    }

    public class DiContainer
    {
        private readonly List<Binder> _binders = new();

        public Binder Bind<T>() => Add(new Binder(typeof(T), typeof(T)));

        public Binder BindInterfacesAndSelfTo<T>() => Add(new Binder(typeof(T), typeof(T).GetInterfaces().Append(typeof(T)).ToArray()));

        /// <summary>Builds every non-lazy binding.</summary>
        public void ResolveRoots()
        {
            foreach (Binder binder in _binders.Where(x => x.IsNonLazy).ToArray())
                Resolve(binder);
        }

        private Binder Add(Binder binder)
        {
            _binders.Add(binder);
            return binder;
        }

        /// <summary>
        /// This stub takes the first binding that lists the contract, where Zenject throws when
        /// several match.
        /// </summary>
        private object Resolve(Type contract) =>
            Resolve(_binders.FirstOrDefault(x => x.Contracts.Contains(contract))
                    ?? throw new InvalidOperationException($"Unable to resolve {contract}"));

        private object Resolve(Binder binder)
        {
            if (binder.Instance != null)
                return binder.Instance;

            // This stub takes the first constructor found and has no check for circular
            // dependencies, which Zenject reports with an exception.
            ConstructorInfo constructor = binder.Concrete.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)[0];
            object[] arguments = constructor.GetParameters()
                .Select(x => binder.Arguments.FirstOrDefault(x.ParameterType.IsInstanceOfType) ?? Resolve(x.ParameterType))
                .ToArray();
            return binder.Instance = constructor.Invoke(arguments);
        }
    }
}

namespace ModestTree
{
    public static class LinqExtensions
    {
        public static int IndexOf<T>(this IList<T> list, T item) => list.IndexOf(item);
    }
}
