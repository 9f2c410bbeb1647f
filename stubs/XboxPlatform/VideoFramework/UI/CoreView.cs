// Stand-in for the Xbox video framework's UI assembly, marked by its CoreView.
namespace Microsoft.Xbox.Samples.Video.UI
{
    public class CoreView
    {
    }
}
