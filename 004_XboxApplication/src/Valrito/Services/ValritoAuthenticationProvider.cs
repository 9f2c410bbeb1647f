using Microsoft.Xbox.Samples.Video.Common.Authentication;

namespace Valrito.Services
{
    /// <summary>
    /// Valrito's authentication provider; like its interface, it has no members yet.
    /// </summary>
    public class ValritoAuthenticationProvider : IAuthenticationProvider
    {
    }
}
