// Stand-in for Silverlight's System.Net.Browser.WebRequestCreator: ClientHttp creates the
// platform's HttpWebRequest for the Uri.
using System;
using System.Net;

namespace System.Net.Browser
{
    public static class WebRequestCreator
    {
        public static IWebRequestCreate ClientHttp { get; } = new ClientHttpCreator();

        private class ClientHttpCreator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                return WebRequest.CreateHttp(uri);
            }
        }
    }
}
