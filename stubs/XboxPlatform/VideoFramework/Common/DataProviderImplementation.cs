// Stand-in for the Xbox video framework's DataProviderImplementation: Custom, the default, uses
// the app's own data providers; LocalAssets those that the app scans for.
namespace Microsoft.Xbox.Samples.Video.Common
{
    public enum DataProviderImplementation
    {
        Custom,
        LocalAssets
    }
}
