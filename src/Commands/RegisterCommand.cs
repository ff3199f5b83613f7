/*
 * Sends the Register command to the license manager's registration flow; the command is always
 * enabled.
 */
using System.Windows;
using System.Windows.Input;

namespace Wpf.Commands
{
    //==============================================================================
    internal static class RegisterCommand
    {
        //==============================================================================
        public static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A sender that is not a Window reaches LicenseManager.Register as null.
            LicenseManager.Register(sender as Window);
        }

        //==============================================================================
        public static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
    }
}
