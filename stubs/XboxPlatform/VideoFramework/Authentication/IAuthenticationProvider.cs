// Stand-in for the Xbox video framework's Microsoft.Xbox.Samples.Video.Common.Authentication.IAuthenticationProvider: the authentication provider, with no members, since no code here calls any.
namespace Microsoft.Xbox.Samples.Video.Common.Authentication
{
    public interface IAuthenticationProvider
    {
    }
}
