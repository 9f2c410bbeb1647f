// Stand-in for the Xbox video framework's Settings: whether users authenticate, and which data
// providers the app uses.
namespace Microsoft.Xbox.Samples.Video.Common
{
    public static class Settings
    {
        public static bool IsAuthenticationEnabled { get; set; }

        public static DataProviderImplementation DataProviderImplementation { get; set; }
    }
}
