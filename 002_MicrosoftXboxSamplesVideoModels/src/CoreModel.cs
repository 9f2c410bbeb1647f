/*
 * Base model that implements INotifyPropertyChanged; subclasses call RaisePropertyChanged with a
 * property name to notify listeners.
 */
using System.ComponentModel;
namespace Microsoft.Xbox.Samples.Video.Models
{
    public class CoreModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Event is null without subscribers; skip raising.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
