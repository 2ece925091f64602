/*
 * Wraps two delegates as a WPF command. CanExecute is true when no predicate is set, and Execute
 * does nothing when there is no handler.
 */
using System.Windows.Input;
using System;

namespace ProjectExplorer.PELLAREN
{
    public class RelayCommand : ICommand
    {
        public Predicate<object> CanExecuteHandler { get; set; }
        public Action<object> ExecuteHandler { get; set; }
        public bool CanExecute(object parameter)
        {
            return CanExecuteHandler == null ? true : CanExecuteHandler(parameter);
        }
        public event EventHandler CanExecuteChanged
        {
            // Subscribers are forwarded to CommandManager.RequerySuggested, so WPF asks CanExecute
            // again on its own.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        public void Execute(object parameter)
        {
            if (ExecuteHandler != null)
                ExecuteHandler(parameter);
        }
    }
}
