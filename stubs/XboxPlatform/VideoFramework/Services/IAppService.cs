// Stand-in for the Xbox video framework's IAppService: a service that the app starts at
// initialization.
namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IAppService
    {
        void StartService();
    }
}
