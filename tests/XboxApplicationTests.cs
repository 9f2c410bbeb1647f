/*
 * Tests the Xbox application's startup, its IoC wiring and its main page, built on the platform
 * types. The constructor records every startup, frame-loaded and navigation message sent through
 * the default messenger into _messages. Dispose unregisters from the messenger and resets the
 * static settings, Xbox Live access and player index that a test may change. The startup theory
 * raises the app's startup and then the frame's Loaded, and checks which page opens for each
 * combination of authentication setting and Xbox Live access. The initializer tests check which
 * provider IoC returns for each interface, and whether Get returns a shared object or a new one
 * each time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.Services.Utility;
using Valrito.Services;
using Valrito.XboxApplication.Initialization;
using XboxApplication;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One class, so that no two of these tests share IoC, the messenger or the settings at once.
    /// </summary>
    public class XboxApplicationTests : IDisposable
    {
        /// <summary>
        /// The five user data repositories, which the initializer tests expect to resolve to one
        /// shared service object.
        /// </summary>
        private static readonly Type[] Repositories = {
            typeof(IBookmarkDataRepository), typeof(IPlaybackProgressDataRepository), typeof(ISearchHistoryDataRepository),
            typeof(IUserSettingsDataRepository), typeof(IPurchaseHistoryDataRepository)
        };

        private readonly List<object> _messages = new List<object>();

        public XboxApplicationTests()
        {
            // The true argument also delivers messages of derived types to this registration.
            Messenger.Default.Register<ApplicationStartupMessage>(this, _messages.Add, true);
            Messenger.Default.Register<XboxApplicationFrameLoadedMessage>(this, _messages.Add, true);
            Messenger.Default.Register<NavigateToMessage>(this, _messages.Add, true);
        }

        public void Dispose()
        {
            Messenger.Default.Unregister(this);
            // These settings are static and outlive the test instance, so each test returns them
            // to the values the other tests start from.
            Settings.IsAuthenticationEnabled = false;
            Settings.DataProviderImplementation = DataProviderImplementation.Custom;
            SignedInGamersProvider.HaveXboxLiveAccess = false;
            EngagedUserInformation.PlayerIndex = 0;
        }

        [Theory]
        [InlineData(false, false, "/VodLandingPage.xaml")]
        [InlineData(true, false, "/SignInPage.xaml")]
        [InlineData(true, true, "/AuthenticationPage.xaml")]
        public void AppStartsAndOpensItsPage(bool authentication, bool xboxLive, string page)
        {
            Settings.IsAuthenticationEnabled = authentication;
            SignedInGamersProvider.HaveXboxLiveAccess = xboxLive;
            EngagedUserInformation.PlayerIndex = 2;
            var initParams = new Dictionary<string, string> { { "channel", "7" } };

            var app = new App();
            // Startup creates the root frame but leaves Source unset; the page is chosen only once
            // the frame's Loaded is raised.
            app.RaiseStartup(initParams);
            var frame = (XboxApplicationFrame)app.RootVisual;
            Assert.Null(frame.Source);
            frame.RaiseLoaded();

            // Exactly two messages arrive, startup and then frame-loaded; the startup message
            // carries the very same parameter dictionary and the engaged player index 2.
            var startup = Assert.IsType<ApplicationStartupMessage>(_messages[0]);
            Assert.Same(initParams, startup.InitializationParameters);
            Assert.Equal(2, startup.EngagedUserIndex);
            Assert.IsType<XboxApplicationFrameLoadedMessage>(_messages[1]);
            Assert.Equal(2, _messages.Count);
            Assert.Equal(5, frame.CacheSize);
            // Without authentication the landing page opens; with authentication but no Xbox Live
            // access, the sign-in page; with both, the authentication page.
            Assert.Equal(page, frame.Source.OriginalString);
        }

        [Fact]
        public void InitializerBindsValritosProvidersAndStartedService()
        {
            Initializer.Init();

            // The messenger, the authenticated user repository and the connection manager come
            // back as one shared object each, while each Get of the category provider builds a new
            // object.
            Assert.Same(Messenger.Default, IoC.Get<IMessenger>());
            Assert.Same(IoC.Get<IAuthenticatedUserRepository>(), IoC.Get<IAuthenticatedUserRepository>());
            Assert.Same(IoC.Get<IxdaVo.ConnectionManager>(), IoC.Get<IxdaVo.ConnectionManager>());
            Assert.IsType<SignedInGamersProvider>(IoC.Get<ISignedInGamersProvider>());
            Assert.IsType<ValritoAuthenticationProvider>(IoC.Get<IAuthenticationProvider>());
            Assert.IsType<ValritoCategoryDataProvider>(IoC.Get<ICategoryDataProvider>());
            Assert.NotSame(IoC.Get<ICategoryDataProvider>(), IoC.Get<ICategoryDataProvider>());
            Assert.IsType<ValritoDeviceDataProvider>(IoC.Get<IDeviceDataProvider>());
            Assert.IsType<ValritoVideosDataProvider>(IoC.Get<IVideosDataProvider>());
            Assert.Same(IoC.Get<IVideosDataProvider>(), IoC.Get<IVideosDataProvider>());
            // Any of the five repository interfaces resolves to the same object, so one
            // ValritoUserDataRepositoryService serves them all.
            object service = IoC.Get(Repositories[0]);
            Assert.IsType<ValritoUserDataRepositoryService>(service);
            foreach (Type repository in Repositories)
                Assert.Same(service, IoC.Get(repository));
        }

        [Fact]
        public void LocalAssetsLeavesTheProvidersToTheScan()
        {
            // IoC is static, so an earlier test may have left these bindings in place;
            // unregistering them first makes Init start from an empty set, as on a fresh start.
            foreach (Type provider in new[] { typeof(IAuthenticationProvider), typeof(ICategoryDataProvider), typeof(ICollectionDataProvider),
                typeof(IVideosDataProvider), typeof(IEpisodeDataProvider), typeof(ICastAndCrewmemberDataProvider), typeof(ISearchDataProvider),
                typeof(IProgramDataProvider), typeof(IInvoiceProvider), typeof(IDeviceDataProvider) })
                IoC.Unregister(provider);
            foreach (Type repository in Repositories)
                IoC.Unregister(repository);
            Settings.DataProviderImplementation = DataProviderImplementation.LocalAssets;

            Initializer.Init();

            // Under LocalAssets the videos provider is a new object on each Get, unlike the shared
            // one bound otherwise, while the repositories still share a single object.
            Assert.NotSame(IoC.Get<IVideosDataProvider>(), IoC.Get<IVideosDataProvider>());
            object service = IoC.Get(Repositories[0]);
            foreach (Type repository in Repositories)
                Assert.Same(service, IoC.Get(repository));
        }

        [Fact]
        public void EachMainPageButtonSendsNavigateToItsPage()
        {
            Initializer.Init();
            var page = new MainPage();

            // Clicks go in this order, and only NavigateTo messages arrive, since ConvertAll casts
            // every recorded message.
            foreach (string button in new[] { "btnVodLandingPage", "btnControlsSamples", "btnTenGrid", "btnFocusSamples", "btnSharedItemsViews", "btnSignInView" })
                ((Button)page.FindName(button)).RaiseClick();

            // Messages match the clicks one to one; note that btnControlsSamples leads to
            // MasterPageSample and btnSignInView leads to SignInPage.
            Assert.Equal(new[] { Pages.VodLandingPage, Pages.MasterPageSample, Pages.TenGridSample, Pages.FocusSample, Pages.SharedItemViewSamples, Pages.SignInPage },
                _messages.ConvertAll(m => ((NavigateToMessage)m).Page));
            Assert.Equal("VOD Landing Page", ((Button)page.FindName("btnVodLandingPage")).Content);
        }

        [Fact]
        public void UnhandledExceptionIsMarkedHandled()
        {
            var app = new App();
            // RaiseUnhandledException returns whether the app's handler marked the exception as
            // handled.
            Assert.True(app.RaiseUnhandledException(new InvalidOperationException()));
        }
    }
}
