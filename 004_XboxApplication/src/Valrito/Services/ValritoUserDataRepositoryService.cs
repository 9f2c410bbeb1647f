using Microsoft.Xbox.Samples.Video.Services;

namespace Valrito.Services
{
    /// <summary>
    /// The one service behind the user data repositories; Initializer starts it and binds each
    /// repository interface to the started instance.
    /// </summary>
    public class ValritoUserDataRepositoryService : IAppService, IBookmarkDataRepository, IPlaybackProgressDataRepository,
        ISearchHistoryDataRepository, IUserSettingsDataRepository, IPurchaseHistoryDataRepository
    {
        public void StartService()
        {
            // Nothing to start yet: the repositories have no members that any code calls.
        }
    }
}
