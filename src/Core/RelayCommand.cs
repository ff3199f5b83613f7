/*
 * Wraps two delegates as a WPF ICommand whose parameter is passed through as an untyped object.
 */
using System;
using System.Windows.Input;

namespace Wpf.Core
{
    class RelayCommand : ICommand
    {
        Action<object> _execute;
        Func<object, bool> _canexecute;

        /// <summary>
        /// Initializes a new instance of the RelayCommand class.
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canexecute = canExecute;
        }

        public bool CanExecute(object param)
        {
            // With no predicate, the command is always enabled.
            return _canexecute == null ? true : _canexecute(param);
        }

        public void Execute(object param)
        {
            _execute(param);
        }

        /// <summary>
        /// Subscriptions are forwarded to CommandManager.RequerySuggested, so WPF re-evaluates
        /// CanExecute on its own input events and this class never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

    }
}
