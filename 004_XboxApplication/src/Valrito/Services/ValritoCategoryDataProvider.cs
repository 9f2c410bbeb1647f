using Microsoft.Xbox.Samples.Video.Services;

namespace Valrito.Services
{
    /// <summary>
    /// Valrito's category data provider; like its interface, it has no members yet.
    /// </summary>
    public class ValritoCategoryDataProvider : ICategoryDataProvider
    {
    }
}
