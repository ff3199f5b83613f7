/*
 * Base class for view models that raises property-changed, property-changing, focus-request and
 * close-request notifications to their subscribers. Subclasses call the protected helpers from
 * their setters and actions.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Wpf.Utility;

namespace Wpf.Core
{
    class ObservableObject : INotifyPropertyChanging, INotifyPropertyChanged, IRequestFocus
    {
        public event EventHandler<FocusRequestedEventArgs> FocusRequested;
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public virtual bool IgnorePropertyChangeEvents { get; set; }

        public ObservableObject()
        {
        }
        protected virtual void OnFocusRequested(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            var handler = FocusRequested;
            if (handler != null)
            {
                handler(this, new FocusRequestedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name when a setter calls this without
        /// an argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Static, so a close request from any instance reaches every subscriber, with that
        /// instance as the sender.
        /// </summary>
        public static event EventHandler RequestClose;

        protected void OnRequestClose()
        {
            EventHandler requestClose = RequestClose;
            if (requestClose != null)
            {
                requestClose(this, EventArgs.Empty);
            }
        }

        public virtual void RaisePropertyChangingEvent(string propertyName)
        {
            // Only changing notifications honour IgnorePropertyChangeEvents; OnPropertyChanged
            // raises its event regardless of the flag.
            if (!IgnorePropertyChangeEvents)
            {
                if (PropertyChanging != null)
                {
                    PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
                }
            }
        }

    }
}
