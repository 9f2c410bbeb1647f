// Stand-in for the Xbox video framework's AuthenticatedUserRepository: it holds nothing, since no
// code here reads the authenticated user.
namespace Microsoft.Xbox.Samples.Video.Common.Authentication
{
    public class AuthenticatedUserRepository : IAuthenticatedUserRepository
    {
    }
}
