using System;

namespace Wpf.Utility
{
    /// <summary>
    /// Satisfies the need for some custom event arguments that also represent
    /// a result for the calls to property delegates.
    /// </summary>
    public class FocusRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating the property where the focus is requested.
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Standard constructor for FocusRequestedEventArgs.
        /// </summary>
        /// <param name="propertyName">The name of the property where the focus is
        /// requested.</param>
        public FocusRequestedEventArgs(string propertyName)
        {
            // Stored as given, null included. It is set only here.
            PropertyName = propertyName;
        }
    }
}
