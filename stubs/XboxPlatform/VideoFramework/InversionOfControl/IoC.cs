// Stand-in for the Xbox video framework's IoC: a small working container. A type registered by
// type gets a new instance at each Get, a singleton one instance, an instance itself; an
// unregistered concrete class is constructed.
using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Common.InversionOfControl
{
    public static class IoC
    {
        private static readonly Dictionary<Type, Func<object>> _registrations = new Dictionary<Type, Func<object>>();

        public static void Register<T>(T instance)
        {
            Register(typeof(T), (object)instance);
        }

        public static void Register<TInterface, TImpl>() where TImpl : TInterface
        {
            Register(typeof(TInterface), typeof(TImpl));
        }

        public static void RegisterAsSingleton<TInterface, TImpl>() where TImpl : TInterface
        {
            Lazy<object> instance = new Lazy<object>(() => Activator.CreateInstance(typeof(TImpl)));
            Set(typeof(TInterface), () => instance.Value);
        }

        public static void Register(Type service, Type implementation)
        {
            Set(service, () => Activator.CreateInstance(implementation));
        }

        public static void Register(Type service, object instance)
        {
            Set(service, () => instance);
        }

        public static T Get<T>()
        {
            return (T)Get(typeof(T));
        }

        public static object Get(Type service)
        {
            Func<object> create;
            lock (_registrations)
                _registrations.TryGetValue(service, out create);
            if (create != null)
                return create();
            if (service.IsInterface || service.IsAbstract)
                throw new InvalidOperationException(service + " is not registered");
            return Activator.CreateInstance(service);
        }

        public static bool IsRegistered(Type service)
        {
            lock (_registrations)
                return _registrations.ContainsKey(service);
        }

        public static void Unregister(Type service)
        {
            lock (_registrations)
                _registrations.Remove(service);
        }

        private static void Set(Type service, Func<object> create)
        {
            lock (_registrations)
                _registrations[service] = create;
        }
    }
}
