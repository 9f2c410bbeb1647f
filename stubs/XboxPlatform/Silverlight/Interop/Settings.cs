// Stand-in for Silverlight's System.Windows.Interop.Settings: the host's settings.
namespace System.Windows.Interop
{
    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}
