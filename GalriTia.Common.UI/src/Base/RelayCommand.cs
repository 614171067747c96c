using System;
using System.Windows.Input;

namespace GalriTia.Common.UI.Base
{
    /// <summary>
    /// A command that runs a delegate and ignores the command parameter.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        #region Construction

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
            : base(p => execute(), canExecute == null ? null : new Predicate<object>(p => canExecute()))
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
        }

        #endregion
    }

    /// <summary>
    /// A command whose delegates take the command parameter as a T. CanExecuteChanged is raised by
    /// RaiseCanExecuteChanged and, when a canExecute delegate is given, also whenever WPF requeries its
    /// commands (for example after input), so conditions no caller signals, such as undo being
    /// possible, stay current.
    /// </summary>
    public class RelayCommand<T> : IRelayCommand
    {
        #region Fields

        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;
        private EventHandler _canExecuteChanged;

        #endregion

        #region Construction

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion

        #region ICommand

        public event EventHandler CanExecuteChanged
        {
            add
            {
                _canExecuteChanged += value;
                if (_canExecute != null)
                    RequerySuggested.Add(value);
            }
            remove
            {
                _canExecuteChanged -= value;
                if (_canExecute != null)
                    RequerySuggested.Remove(value);
            }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = _canExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion
    }

    /// <summary>
    /// WPF's CommandManager is touched only here, so the commands themselves name no WPF type.
    /// </summary>
    internal static class RequerySuggested
    {
        public static void Add(EventHandler handler)
        {
            CommandManager.RequerySuggested += handler;
        }

        public static void Remove(EventHandler handler)
        {
            CommandManager.RequerySuggested -= handler;
        }
    }
}
