// Stand-in for Silverlight's System.Windows.RoutedEventArgs.
using System;

namespace System.Windows
{
    public class RoutedEventArgs : EventArgs
    {
    }
}
