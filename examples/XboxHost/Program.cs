/*
 * Does the Xbox host's part for App in a fixed order and prints each step. Flags set the
 * framework's Settings and SignedInGamersProvider, and key=value arguments become the init params.
 * Messenger handlers print the three framework messages while the app runs. After that it raises
 * Startup with those params, raises Loaded on the root frame and prints which class IoC gives for
 * each interface in Bound. Last, it clicks each button of a new MainPage and raises an unhandled
 * exception to see whether App marks it handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using XboxApplication;

namespace XboxHost
{
    /// <summary>
    /// Does the Xbox host's part and starts the app: XboxHost [--auth] [--live] [key=value ...]
    /// </summary>
    public class Program
    {
        /// <summary>
        /// The provider and repository interfaces that Initializer names.
        /// </summary>
        private static readonly Type[] Bound = {
            typeof(IAuthenticationProvider), typeof(ICategoryDataProvider), typeof(ICollectionDataProvider),
            typeof(IVideosDataProvider), typeof(IEpisodeDataProvider), typeof(ICastAndCrewmemberDataProvider),
            typeof(ISearchDataProvider), typeof(IProgramDataProvider), typeof(IInvoiceProvider), typeof(IDeviceDataProvider),
            typeof(IBookmarkDataRepository), typeof(IPlaybackProgressDataRepository), typeof(ISearchHistoryDataRepository),
            typeof(IUserSettingsDataRepository), typeof(IPurchaseHistoryDataRepository)
        };

        /// <summary>
        /// The buttons of MainPage.xaml.
        /// </summary>
        private static readonly string[] Buttons = {
            "btnVodLandingPage", "btnControlsSamples", "btnTenGrid", "btnFocusSamples", "btnSharedItemsViews", "btnSignInView"
        };

        public static int Main(string[] args)
        {
            var initParams = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                // The flags are checked before '=', and a repeated key keeps its last value: "k=1
                // k=2" gives k=2.
                int eq = arg.IndexOf('=');
                if (arg == "--auth")
                    Settings.IsAuthenticationEnabled = true;
                else if (arg == "--live")
                    SignedInGamersProvider.HaveXboxLiveAccess = true;
                else if (eq > 0)
                    initParams[arg.Substring(0, eq)] = arg.Substring(eq + 1);
                else
                {
                    Console.Error.WriteLine("usage: XboxHost [--auth] [--live] [key=value ...]");
                    return 2;
                }
            }

            // This object is the recipient that owns all three registrations. GC.KeepAlive at the
            // end keeps it reachable until Main returns, because the Messenger does not hold
            // recipients strongly.
            object host = new object();
            Messenger.Default.Register<ApplicationStartupMessage>(host, m => Console.WriteLine("ApplicationStartupMessage: init params {"
                + string.Join(", ", m.InitializationParameters.Select(p => p.Key + "=" + p.Value)) + "}, player index " + m.EngagedUserIndex), true);
            Messenger.Default.Register<XboxApplicationFrameLoadedMessage>(host, m => Console.WriteLine("XboxApplicationFrameLoadedMessage"), true);
            Messenger.Default.Register<NavigateToMessage>(host, m => Console.WriteLine("NavigateToMessage: " + m.Page), true);

            var app = new App();
            app.RaiseStartup(initParams);
            // The cast throws if RootVisual is not an XboxApplicationFrame.
            var frame = (XboxApplicationFrame)app.RootVisual;
            frame.RaiseLoaded();
            Console.WriteLine("Opened page: " + frame.Source);

            // These lookups come after startup because IoC.Get throws InvalidOperationException
            // for an interface that is not registered by then. A type registered by type gets a
            // new instance here, so this line constructs one.
            foreach (Type bound in Bound)
                Console.WriteLine(bound.Name + " -> " + IoC.Get(bound).GetType().Name);

            // FindName gives null for a name that the page's .xaml does not declare, and the click
            // then throws NullReferenceException.
            var page = new MainPage();
            foreach (string name in Buttons)
            {
                // Write leaves the line open, so whatever the click handler prints, such as a
                // NavigateToMessage line, ends it.
                Console.Write("Click " + name + ": ");
                ((Button)page.FindName(name)).RaiseClick();
            }

            // The result is false unless a handler set Handled on the event args.
            bool handled = app.RaiseUnhandledException(new InvalidOperationException("raised by the host"));
            Console.WriteLine("Unhandled exception handled: " + handled);
            GC.KeepAlive(host);
            return 0;
        }
    }
}
