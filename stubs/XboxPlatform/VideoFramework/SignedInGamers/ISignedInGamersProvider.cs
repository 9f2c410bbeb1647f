// Stand-in for the Xbox video framework's ISignedInGamersProvider.
namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    public interface ISignedInGamersProvider
    {
        bool SignedInGamersHaveXboxLiveAccess();
    }
}
