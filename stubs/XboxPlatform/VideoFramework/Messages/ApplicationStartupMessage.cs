// Stand-in for the Xbox video framework's ApplicationStartupMessage: sent when the app starts.
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public class ApplicationStartupMessage
    {
        public IDictionary<string, string> InitializationParameters { get; set; }

        public int EngagedUserIndex { get; set; }
    }
}
