// Stand-in for the Xbox video framework's XboxApplicationFrameLoadedMessage: sent when the root
// frame has loaded.
namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public class XboxApplicationFrameLoadedMessage
    {
    }
}
