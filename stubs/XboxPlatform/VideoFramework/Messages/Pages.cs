// Stand-in for the Xbox video framework's Pages: the Uri of each page that the app opens.
using System;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public static class Pages
    {
        public static readonly Uri AuthenticationPage = new Uri("/AuthenticationPage.xaml", UriKind.Relative);
        public static readonly Uri SignInPage = new Uri("/SignInPage.xaml", UriKind.Relative);
        public static readonly Uri VodLandingPage = new Uri("/VodLandingPage.xaml", UriKind.Relative);
        public static readonly Uri MasterPageSample = new Uri("/MasterPageSample.xaml", UriKind.Relative);
        public static readonly Uri TenGridSample = new Uri("/TenGridSample.xaml", UriKind.Relative);
        public static readonly Uri FocusSample = new Uri("/FocusSample.xaml", UriKind.Relative);
        public static readonly Uri SharedItemViewSamples = new Uri("/SharedItemViewSamples.xaml", UriKind.Relative);
    }
}
