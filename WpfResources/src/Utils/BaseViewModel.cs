/*
 * Base class for view models that notify their bindings. A property setter calls
 * RaisePropertyChanged with no argument, and CallerMemberName fills in that property's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WpfResources.Utils
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The delegate is copied first so that a handler unsubscribing between the null check
            // and the call cannot cause a null invocation.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
