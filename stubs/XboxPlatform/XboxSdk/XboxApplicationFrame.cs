// Stand-in for the Xbox SDK's Microsoft.Xbox.Controls.XboxApplicationFrame: the root frame, whose
// Source is the page that it shows.
using System;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Xbox.Controls
{
    public class XboxApplicationFrame : FrameworkElement
    {
        public int CacheSize { get; set; }

        public Brush Background { get; set; }

        public Uri Source { get; set; }
    }
}
