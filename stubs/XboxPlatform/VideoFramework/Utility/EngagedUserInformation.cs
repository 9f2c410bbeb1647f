// Stand-in for the Xbox video framework's EngagedUserInformation: the player index of the engaged
// user, which the Xbox host sets.
namespace Microsoft.Xbox.Samples.Video.Services.Utility
{
    public static class EngagedUserInformation
    {
        public static int PlayerIndex { get; set; }
    }
}
