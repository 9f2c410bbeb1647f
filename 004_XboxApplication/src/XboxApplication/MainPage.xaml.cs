/*
 * Shows a menu of sample pages; each click handler resolves the messenger from IoC, which
 * Initializer registers as Messenger.Default, and sends a NavigateToMessage naming the target
 * page, leaving the actual navigation to whoever receives the message.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using GalaSoft.MvvmLight.Messaging;

namespace XboxApplication
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
        }

        private void ControlsSamples_Click(object sender, RoutedEventArgs e)
        {
            // Resolving IMessenger on each click rather than caching it means the page uses
            // whatever instance is registered at that moment; the same pattern repeats in every
            // handler below.
            IoC.Get<IMessenger>().Send(new NavigateToMessage(Pages.MasterPageSample));
        }

        private void VodLandingPage_Click(object sender, RoutedEventArgs e)
        {
            IoC.Get<IMessenger>().Send(new NavigateToMessage(Pages.VodLandingPage));
        }

        private void TenGrid_Click(object sender, RoutedEventArgs e)
        {
            IoC.Get<IMessenger>().Send(new NavigateToMessage(Pages.TenGridSample));
        }

        private void FocusSamples_Click(object sender, RoutedEventArgs e)
        {
            IoC.Get<IMessenger>().Send(new NavigateToMessage(Pages.FocusSample));
        }

        private void SharedItemsViews_Click(object sender, RoutedEventArgs e)
        {
            IoC.Get<IMessenger>().Send(new NavigateToMessage(Pages.SharedItemViewSamples));
        }

        private void SignInView_Click(object sender, RoutedEventArgs e)
        {
            IoC.Get<IMessenger>().Send(new NavigateToMessage(Pages.SignInPage));
        }
    }
}
