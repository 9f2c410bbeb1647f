using Microsoft.Xbox.Samples.Video.Services;

namespace Valrito.Services
{
    /// <summary>
    /// Valrito's search data provider; like its interface, it has no members yet.
    /// </summary>
    public class ValritoSearchDataProvider : ISearchDataProvider
    {
    }
}
