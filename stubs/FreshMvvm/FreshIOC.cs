// Stand-in for the FreshMvvm package, which NuGet does not serve here: its IOC container with the
// Register and Resolve calls the app makes. Each registration gives one shared instance.
using System;
using System.Collections.Generic;

namespace FreshMvvm
{
    public interface IFreshIOC
    {
        void Register<TInterface, TImplementation>() where TInterface : class where TImplementation : class, TInterface;
        TInterface Resolve<TInterface>() where TInterface : class;
    }

    public static class FreshIOC
    {
        public static IFreshIOC Container { get; } = new Container();
    }

    internal class Container : IFreshIOC
    {
        private readonly Dictionary<Type, Lazy<object>> _registrations = new Dictionary<Type, Lazy<object>>();

        public void Register<TInterface, TImplementation>() where TInterface : class where TImplementation : class, TInterface
        {
            lock (_registrations)
                _registrations[typeof(TInterface)] = new Lazy<object>(() => Activator.CreateInstance<TImplementation>());
        }

        /// <summary>
        /// An unregistered concrete class is built on each call; an unregistered interface throws.
        /// </summary>
        public TInterface Resolve<TInterface>() where TInterface : class
        {
            Lazy<object> registration;
            lock (_registrations)
                _registrations.TryGetValue(typeof(TInterface), out registration);
            if (registration != null)
                return (TInterface)registration.Value;
            if (typeof(TInterface).IsAbstract)
                throw new InvalidOperationException($"Nothing is registered for {typeof(TInterface).Name}");
            return Activator.CreateInstance<TInterface>();
        }
    }
}
