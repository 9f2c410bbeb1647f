// Stand-in for Silverlight's System.Windows.Controls.Grid.
namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
    }
}
