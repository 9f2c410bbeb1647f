// Stand-in for the Xbox sign-in service: no gamer has Xbox Live access unless a test or the
// example sets HaveXboxLiveAccess.
namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    public class SignedInGamersProvider : ISignedInGamersProvider
    {
        public static bool HaveXboxLiveAccess { get; set; }

        public bool SignedInGamersHaveXboxLiveAccess()
        {
            return HaveXboxLiveAccess;
        }
    }
}
