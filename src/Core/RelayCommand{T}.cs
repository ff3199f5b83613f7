/*
 * Typed form of RelayCommand: the command parameter is cast to T before it reaches the predicate
 * or the action.
 */
using System;
using System.Windows.Input;

namespace Wpf.Core
{
    class RelayCommand<T> : ICommand
    {
        private readonly System.Predicate<T> _predicate;
        private readonly System.Action<T> _action;

        /// <summary>
        /// Chains to the two-argument constructor with no predicate, which throws on a null action.
        /// </summary>
        public RelayCommand(System.Action<T> action)
            : this(null, action)
        {
            this._action = action;
        }

        public RelayCommand(System.Predicate<T> predicate, System.Action<T> action)
        {
            if (action == null)
                throw new System.ArgumentNullException("action");
 
            _predicate = predicate;
            _action = action;
        }

        public bool CanExecute(object parameter)
        {
            // The cast throws when the parameter is not a T, for example null for a value-type T;
            // Execute uses the same cast.
            return _predicate == null ? true : _predicate((T)parameter);
        }

        public void Execute(object parameter)
        {
            _action((T)parameter);
        }
        
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

    }
}
