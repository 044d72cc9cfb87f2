/*
 * Process-wide registry that maps a contract type to a lazily built service instance. Register
 * stores a factory per contract, Get builds the instance on first use and reuses it afterwards,
 * and the static properties resolve common platform services through the single Instance.
 */
using System;
using System.Collections.Generic;

namespace Garmero.Core
{
    public class ServiceLocator
    {
        private static readonly Lazy<ServiceLocator> instance = new Lazy<ServiceLocator>(() => new ServiceLocator());

        private readonly Dictionary<Type, Lazy<object>> registeredServices = new Dictionary<Type, Lazy<object>>();

        public static IFirebaseUtils FirebaseUtils => Instance.Get<IFirebaseUtils>();

        public static IPhoneUtils PhoneUtils => Instance.Get<IPhoneUtils>();

        public static IUserSettings UserSettings => Instance.Get<IUserSettings>();

        public static IIntercomUtils IntercomUtils => Instance.Get<IIntercomUtils>();

        public static IClearSaleUtils ClearSaleUtils => Instance.Get<IClearSaleUtils>();

        public static ICrashlyticsUtils CrashlyticsUtils => Instance.Get<ICrashlyticsUtils>();

        public static ServiceLocator Instance => instance.Value;

        public void Register<TContract, TService>() where TService : new()
        {
            // Registering the same contract again replaces its entry, so later Get calls build and
            // return a fresh instance; TService must be castable to the type later requested.
            registeredServices[typeof(TContract)] = new Lazy<object>(() =>
            {
                return Activator.CreateInstance(typeof(TService));
            });
        }

        public T Get<T>() where T : class
        {
            Lazy<object> serviceLazy;
            if (registeredServices.TryGetValue(typeof(T), out serviceLazy))
            {
                return (T)serviceLazy.Value;
            }

            // Unregistered contracts give null, so the static properties return null until
            // Register has run for them.
            return default;
        }
    }
}
