/*
 * Starts the application: the constructor registers services through Initializer, startup installs
 * an XboxApplicationFrame as the root visual and broadcasts startup data, and once the frame has
 * loaded it picks the first page from the authentication setting and the signed-in gamers' Xbox
 * Live access.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xbox;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Valrito.XboxApplication.Initialization;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.Services.Utility;

namespace XboxApplication
{
    public partial class App : Application
    {
        public App()
        {
            Startup += Application_Startup;
            Exit += Application_Exit;

            // Forced off for this release.
            Current.Host.Settings.EnableFrameRateCounter = false;
            // Runs before Startup fires, so the IoC container already holds the Messenger and the
            // service registrations that Frame_Loaded relies on when it resolves
            // ISignedInGamersProvider.
            Initializer.Init();
            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var rootFrame = new XboxApplicationFrame
            {
                CacheSize = 5,
                Background = Application.Current.Resources["ApplicationBackground"] as Brush,
            };
            rootFrame.Loaded += Frame_Loaded;

            RootVisual = rootFrame;

            // Sent after RootVisual is set; subscribers receive the host's init parameters and the
            // engaged player's index.
            Messenger.Default.Send(new ApplicationStartupMessage
                {
                    InitializationParameters = e.InitParams,
                    EngagedUserIndex = EngagedUserInformation.PlayerIndex
                });
        }

        void Frame_Loaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Send(new XboxApplicationFrameLoadedMessage());

            var frame = RootVisual as XboxApplicationFrame;
            if (frame != null)
            {
                var signedInGamersProvider = IoC.Get<ISignedInGamersProvider>();
              // Three outcomes: with authentication off the app goes straight to the VOD landing
              // page; with it on, gamers with Xbox Live access go to the authentication page and
              // all others go to sign-in.
              if (Settings.IsAuthenticationEnabled)
              {
                  if (signedInGamersProvider.SignedInGamersHaveXboxLiveAccess())
                  {
                      frame.Source = Pages.AuthenticationPage;
                  }
                  else
                  {
                      frame.Source = Pages.SignInPage;
                  }
              }
              else
              {
                  frame.Source = Pages.VodLandingPage;
              }
            }
        }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps it from ending the application; nothing is
            // logged or shown.
            e.Handled = true;
        }
    }
}
