/*
 * Lets a view model ask its view to focus a named input.
 */
using System;

namespace Wpf.Utility
{
    //==============================================================================
    public interface IRequestFocus
    {
        event EventHandler<FocusRequestedEventArgs> FocusRequested;
    }
}
