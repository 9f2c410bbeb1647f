// Stand-in for the Xbox video framework's Microsoft.Xbox.Samples.Video.Services.IDeviceDataProvider: a data provider, with no members, since no code here calls any.
namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IDeviceDataProvider
    {
    }
}
