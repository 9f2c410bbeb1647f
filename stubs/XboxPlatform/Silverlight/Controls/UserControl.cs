// Stand-in for Silverlight's System.Windows.Controls.UserControl: InitializeComponent loads the
// control's .xaml.
namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        protected void InitializeComponent()
        {
            XamlLoader.Load(this);
        }
    }
}
