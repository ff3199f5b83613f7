/*
 * Handles the Exit command by shutting down the current WPF application; the command is always
 * enabled.
 */
using System.Windows;
using System.Windows.Input;

namespace Wpf.Commands
{
    //==============================================================================
    internal static class ExitCommand
    {
        //==============================================================================
        public static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Shutdown ends the whole application, not just the window that raised the command.
            Application.Current.Shutdown();
        }

        //==============================================================================
        public static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
    }
}
