using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.Services.Utility;
using Microsoft.Xbox.Samples.Video.UI;
using IxdaVo;
using Valrito.Services;

namespace Valrito.XboxApplication.Initialization {
    /// <summary>
    /// This class is used to load all the services that the Xbox SDK will use. 
    /// It also setup all dependency injection.
    /// Add your service implementation's here.
    /// </summary>
    public static class Initializer {
        /// <summary>
        /// Only types in these assemblies are scanned for auto-registration and service start-up.
        /// Scan order follows this array, and for each interface the first matching implementation
        /// found wins.
        /// </summary>
        private static readonly Assembly[] AllAssemblies = {
                    typeof(CoreModel).Assembly,
                    typeof(IAppService).Assembly,
                    typeof(CoreView).Assembly,
                    typeof(Settings).Assembly,
                    typeof(Services.ValritoSettings).Assembly
                };

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public static void Init()
        {
            var allTypes = new List<Type>();
            foreach (Assembly assembly in AllAssemblies)
            {
                // GetTypes throws if any type in an assembly cannot be loaded, so Init fails
                // rather than skipping that assembly.
                allTypes.AddRange(assembly.GetTypes());
            }
            InitIoCAndInitServices(allTypes);
        }

        /// <summary>
        /// Creates a map for data providers (interfaces derived from <see cref="IDataProvider"/>) to
        /// <see cref="IAppService"/> implementations that should be used to service the data operations.
        /// </summary>
        /// <returns></returns>
        private static Dictionary<Type, Type> GetDataProviderAppServiceMap()
        {
            var dataProviderAppServiceMap = new Dictionary<Type, Type>();

            // Under LocalAssets the map stays empty, so no service is moved to the end of the
            // start order.
            if (Settings.DataProviderImplementation != DataProviderImplementation.LocalAssets)
            {
                // Map all the data repository services to UserDataService
                dataProviderAppServiceMap.Add(typeof (IBookmarkDataRepository),
                                              typeof (ValritoUserDataRepositoryService));
                // Dictionary.Add throws on a duplicate key, so each repository interface may be
                // listed only once.
                dataProviderAppServiceMap.Add(typeof (IPlaybackProgressDataRepository),
                                              typeof (ValritoUserDataRepositoryService));
                dataProviderAppServiceMap.Add(typeof (ISearchHistoryDataRepository),
                                              typeof (ValritoUserDataRepositoryService));
                dataProviderAppServiceMap.Add(typeof (IUserSettingsDataRepository),
                                              typeof (ValritoUserDataRepositoryService));
                dataProviderAppServiceMap.Add(typeof(IPurchaseHistoryDataRepository),
                                              typeof(ValritoUserDataRepositoryService));
            }

            return dataProviderAppServiceMap;
        }

        /// <summary>
        /// Setup Dependency Injection (IoC) and setup up services that will be used by the app.
        /// </summary>
        private static void InitIoCAndInitServices(IEnumerable<Type> allTypes)
        {
            // Register Messenger which this MVVM Light version cannot generate for you.
            IoC.Register<IMessenger>(Messenger.Default);
            // The interface is bound to the instance obtained here, so every later request
            // resolves this same object.
            IoC.Register<IAuthenticatedUserRepository>(
                IoC.Get<AuthenticatedUserRepository>());

            // Register all your Services here.
            IoC.Register<ConnectionManager>(new ConnectionManager(ValritoSettings.NETWORK));

            // These registrations must come before auto-registration, which skips interfaces that
            // are already registered. That way these classes win over the first implementation
            // found by scanning.
            if (Settings.DataProviderImplementation != DataProviderImplementation.LocalAssets)
            {
                IoC.Register<IAuthenticationProvider, ValritoAuthenticationProvider>();
                IoC.Register<ICategoryDataProvider, ValritoCategoryDataProvider>();
                IoC.Register<ICollectionDataProvider, ValritoCollectionDataProvider>();
                // This is the only provider here registered as a singleton; the others are
                // registered by type.
                IoC.RegisterAsSingleton<IVideosDataProvider, ValritoVideosDataProvider>();
                IoC.Register<IEpisodeDataProvider, ValritoEpisodeDataProvider>();
                IoC.Register<ICastAndCrewmemberDataProvider, ValritoCastAndCrewmemberDataProvider>();
                IoC.Register<ISearchDataProvider, ValritoSearchDataProvider>();
                IoC.Register<IProgramDataProvider, ValritoProgramDataProvider>();
                IoC.Register<IInvoiceProvider, ValritoInvoiceProvider>();
                IoC.Register<IDeviceDataProvider, ValritoDeviceDataProvider>();
            }

            AutoInitIoCForInterfacesWithOneSetupAndInitServices(allTypes);
        }

        /// <summary>
        /// Initializes the services that should be used to fetch data.
        /// </summary>
        /// <param name="appServices">List of services</param>
        private static void InitServices(IEnumerable<Type> appServices)
        {
            // Order matters: a later service re-binds a shared interface over an earlier one, so
            // the last one started keeps the binding.
            IEnumerable<Type> servicesToInit = GetPreferedServicesToInit(appServices);
            
            foreach (Type appService in servicesToInit)
            {
                var service = (IAppService)IoC.Get(appService);
                // The service is started before its interfaces are bound to it.
                service.StartService();

                // IAppService itself is left out so it is not re-bound to whichever service
                // happens to start last.
                IEnumerable<Type> implementedInterfaces = service.GetType().GetInterfaces().Where(i => i != typeof(IAppService));

                // Re-map all the interfaces implemented by this service to be IoC registed with this instance
                foreach (Type iface in implementedInterfaces)
                {
                    // Any existing binding, explicit or scanned, is dropped so that this started
                    // instance replaces it.
                    if (IoC.IsRegistered(iface))
                    {
                        IoC.Unregister(iface);
                    }

                    IoC.Register(iface, service);
                }
            }
        }

        /// <summary>
        /// Gets a list of services that should be used with the intentions of leveraging any order built in.
        /// <remarks>
        /// Services that do not implement a mapped data repository interface come first; the services
        /// that back the data repositories are appended after them.
        /// </remarks>
        /// </summary>
        /// <param name="appServices">List of available services</param>
        /// <returns>An ordered subset of the given input list in which order was desired</returns>
        private static IEnumerable<Type> GetPreferedServicesToInit(IEnumerable<Type> appServices)
        {
            Dictionary<Type, Type> dataProviderAppServiceMap = GetDataProviderAppServiceMap();
            // A service implementing any mapped interface is removed here. Unless it is also a map
            // value, it is never started.
            List<Type> orderedList = appServices.Where(s => !s.GetInterfaces().Any(dataProviderAppServiceMap.ContainsKey)).ToList();
            // Example: all five repository interfaces map to ValritoUserDataRepositoryService, so
            // Distinct yields one entry. It starts once and, being last, ends up bound to every
            // repository interface.
            orderedList.AddRange(dataProviderAppServiceMap.Select(s => s.Value).Distinct());
            return orderedList;
        }

        /// <summary>
        /// Registers every interface that is not yet registered in IoC with the first public,
        /// non-sealed, non-abstract class that implements it, then starts all the app services.
        /// </summary>
        /// <param name="types">All the types to scan</param>
        private static void AutoInitIoCForInterfacesWithOneSetupAndInitServices(IEnumerable<Type> types)
        {
            var interfaces = new List<Type>();
            var implementations = new List<Type>();
            var appServices = new List<Type>();

            foreach (Type type in types)
            {
                Type[] typeInterfaces = type.GetInterfaces();
                if (typeInterfaces.Contains(typeof(IAppService)))
                {
                    appServices.Add(type);
                }

                if (type.IsInterface)
                {
                    interfaces.Add(type);
                }
                else if (!type.IsSealed && type.IsVisible && type.IsPublic && !type.IsAbstract && typeInterfaces.Any())
                {
                    implementations.Add(type);
                }
            }

            foreach (Type iface in interfaces)
            {
                foreach (Type implementation in implementations)
                {
                    // Only the first implementation in scan order is used for each interface. An
                    // interface with no qualifying class stays unregistered.
                    if (implementation.GetInterfaces().Contains(iface) && !IoC.IsRegistered(iface))
                    {
                        IoC.Register(iface, implementation);
                        break;
                    }
                }
            }

            // Services start only after every registration is in place, so any dependency they
            // resolve is already bound.
            InitServices(appServices);
        }
    }
}
