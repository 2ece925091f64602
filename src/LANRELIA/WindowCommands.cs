using System;
using System.Windows;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// A command that is always executable. It forwards every execution to the handler with an
    /// empty CommandPlcCommandExecArgs.
    /// </summary>
    public class CommandPlcCommandExec : ICommand
    {
        public delegate void SEH(object sender, CommandPlcCommandExecArgs e);
        private readonly SEH _eh;
        public CommandPlcCommandExec(SEH eh)
        {
            _eh = eh;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            if (!(parameter is null))
            {
                _eh(this, new CommandPlcCommandExecArgs());
            }
            else
            {
                _eh(this, new CommandPlcCommandExecArgs());
            }
        }
    }

    /// <summary>
    /// This is the same pattern as CommandPlcCommandExec, but the handler receives an empty CommandWindowArgs.
    /// </summary>
    public class CommandWindow : ICommand
    {
        public delegate void SEH(object sender, CommandWindowArgs e);
        private readonly SEH _eh;
        public CommandWindow(SEH eh)
        {
            _eh = eh;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            if (!(parameter is null))
            {
                _eh(this, new CommandWindowArgs());
            }
            else
            {
                _eh(this, new CommandWindowArgs());
            }
        }
    }
    /// <summary>
    /// This is the same pattern as CommandPlcCommandExec, but the handler receives an empty CommandWindowPauseArgs.
    /// </summary>
    public class CommandWindowPause : ICommand
    {
        public delegate void SEH(object sender, CommandWindowPauseArgs e);
        private readonly SEH _eh;
        public CommandWindowPause(SEH eh)
        {
            _eh = eh;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            if (!(parameter is null))
            {
                _eh(this, new CommandWindowPauseArgs());
            }
            else
            {
                _eh(this, new CommandWindowPauseArgs());
            }
        }
    }
}
