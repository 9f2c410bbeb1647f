// Stand-in for Silverlight's System.Windows.Application: Current, Host, Resources, RootVisual,
// the Startup, Exit and UnhandledException events, and InitializeComponent, which loads the
// application's .xaml. RaiseStartup and RaiseUnhandledException do the Xbox host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Interop;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        /// <summary>
        /// Like Silverlight's ResourceDictionary, a missing key reads as null.
        /// </summary>
        public Hashtable Resources { get; } = new Hashtable();

        public FrameworkElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        protected void InitializeComponent()
        {
            XamlLoader.Load(this);
        }

        public void RaiseStartup(IDictionary<string, string> initParams)
        {
            if (Startup != null)
                Startup(this, new StartupEventArgs(initParams));
        }

        /// <summary>
        /// Returns whether a handler marked the exception handled; if not, the host would close the
        /// application.
        /// </summary>
        public bool RaiseUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception);
            if (UnhandledException != null)
                UnhandledException(this, args);
            return args.Handled;
        }
    }
}
