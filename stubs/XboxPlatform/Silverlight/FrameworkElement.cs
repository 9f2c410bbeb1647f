// Stand-in for Silverlight's System.Windows.FrameworkElement: Name, the Loaded event and FindName,
// which finds the elements that the element's .xaml names. RaiseLoaded does the host's part.
using System.Collections.Generic;

namespace System.Windows
{
    public class FrameworkElement
    {
        private readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public string Name { get; set; }

        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            object element;
            _names.TryGetValue(name, out element);
            return element;
        }

        internal void RegisterName(string name, object element)
        {
            _names[name] = element;
        }

        public void RaiseLoaded()
        {
            if (Loaded != null)
                Loaded(this, new RoutedEventArgs());
        }
    }
}
