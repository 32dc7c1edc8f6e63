/*
 * Common base for view models. It captures the UI dispatcher at construction, exposes the
 * application's root frame for navigation, holds a page's query string, and raises PropertyChanged
 * for data binding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Microsoft.Phone.Controls;
using System.Windows.Threading;


namespace RalviZa.UI.ViewModel
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private Dispatcher _dispatcher;

        public BaseViewModel()
        {
            // Deployment.Current.Dispatcher belongs to the UI thread, so derived view models can
            // marshal work back to it.
            this._dispatcher = Deployment.Current.Dispatcher;
        }

        internal Dispatcher Dispatcher
        {
            get
            {
                return _dispatcher;
            }
        }

        internal PhoneApplicationFrame PhoneApplicationFrame
        {
            get
            {
                // Looked up on every access rather than cached; it is null if the root visual is
                // not a PhoneApplicationFrame.
                return Application.Current.RootVisual as PhoneApplicationFrame;
            }
        }

        internal IDictionary<string, string> NavigationQueryString
        {
            get;
            set;
        }

        #region Event

        public event PropertyChangedEventHandler PropertyChanged;

        internal virtual void FirePropertyChanged(PropertyChangedEventArgs args)
        {
            // With no subscribers, raising the event does nothing.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, args);
            }
        }
        #endregion
    }
}
