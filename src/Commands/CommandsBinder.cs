/*
 * Declares the application's four routed commands once and attaches each one's handlers to a
 * window on request. Views reference the commands through the static properties, but a command
 * only executes or shows as enabled in a window that has called the matching Bind method. Each
 * Bind call adds a new CommandBinding to that window's CommandBindings through the shared private
 * helper.
 */
using System.Windows;
using System.Windows.Input;

namespace Wpf.Commands
{
    //==============================================================================
    internal static class CommandsBinder
    {
        /// <summary>
        /// Each command is created once per process, so every control and every binding refers to
        /// the same instance, which is how WPF matches a raised command to its binding.
        /// </summary>
        private static readonly RoutedCommand _exitCommand = new RoutedCommand("Exit", typeof(CommandsBinder));
        private static readonly RoutedCommand _aboutCommand = new RoutedCommand("About", typeof(CommandsBinder));
        private static readonly RoutedCommand _registerCommand = new RoutedCommand("Register", typeof(CommandsBinder));
        private static readonly RoutedCommand _helpCommand = new RoutedCommand("Help", typeof(CommandsBinder));

        //==============================================================================
        public static RoutedCommand Exit { get { return _exitCommand; } }
        public static RoutedCommand About { get { return _aboutCommand; } }
        public static RoutedCommand Register { get { return _registerCommand; } }
        public static RoutedCommand Help { get { return _helpCommand; } }

        //==============================================================================
        public static void BindExitCommand(Window window)
        {
            BindCommand(window, _exitCommand, ExitCommand.Executed, ExitCommand.CanExecute);
        }

        //==============================================================================
        public static void BindAboutCommand(Window window)
        {
            BindCommand(window, _aboutCommand, AboutCommand.Executed, AboutCommand.CanExecute);
        }

        //==============================================================================
        public static void BindRegisterCommand(Window window)
        {
            BindCommand(window, _registerCommand, RegisterCommand.Executed, RegisterCommand.CanExecute);
        }

        //==============================================================================
        public static void BindHelpCommand(Window window)
        {
            BindCommand(window, _helpCommand, HelpCommand.Executed, HelpCommand.CanExecute);
        }

        //==============================================================================
        private static void BindCommand(Window window, ICommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute)
        {
            // Nothing checks for existing entries, so calling a Bind method twice on one window
            // adds a duplicate binding.
            window.CommandBindings.Add(new CommandBinding(command, executed, canExecute));
        }
    }
}
