// Stand-in for Silverlight's System.Windows.Controls.Button: Content and the Click event.
// RaiseClick does the host's part, a press of the button.
namespace System.Windows.Controls
{
    public class Button : FrameworkElement
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        public void RaiseClick()
        {
            if (Click != null)
                Click(this, new RoutedEventArgs());
        }
    }
}
