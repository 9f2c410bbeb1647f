// Stand-in for Silverlight's System.Windows.Interop.SilverlightHost: its Settings.
namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }
}
