// Stand-in for Silverlight's System.Windows.StartupEventArgs: the host's initialization parameters.
using System;
using System.Collections.Generic;

namespace System.Windows
{
    public class StartupEventArgs : EventArgs
    {
        public StartupEventArgs(IDictionary<string, string> initParams)
        {
            InitParams = initParams;
        }

        public IDictionary<string, string> InitParams { get; private set; }
    }
}
