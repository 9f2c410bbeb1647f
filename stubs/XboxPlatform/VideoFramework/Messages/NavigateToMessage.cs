// Stand-in for the Xbox video framework's NavigateToMessage: asks for a page to be shown.
using System;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public class NavigateToMessage
    {
        public NavigateToMessage(Uri page)
        {
            Page = page;
        }

        public Uri Page { get; private set; }
    }
}
