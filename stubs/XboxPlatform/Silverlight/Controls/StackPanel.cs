// Stand-in for Silverlight's System.Windows.Controls.StackPanel.
namespace System.Windows.Controls
{
    public class StackPanel : FrameworkElement
    {
    }
}
