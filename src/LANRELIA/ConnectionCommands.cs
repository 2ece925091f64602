using System;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Connection start: the parameter (a port name) reaches the handler as Provider, null as an empty string.
    /// </summary>
    public class CommandConnectionStart : ICommand
    {
        public delegate void SEH(object sender, CommandConnectionStartArgs e);
        private readonly SEH _eh;
        public CommandConnectionStart(SEH eh)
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
            _eh(this, new CommandConnectionStartArgs(parameter is null ? "" : (string)parameter));
        }
    }

    public class CommandConnectionStartArgs : EventArgs
    {
        public string Provider { get; set; }

        public CommandConnectionStartArgs(string provider)
        {
            Provider = provider;
        }
    }

    /// <summary>
    /// Baud rate change: the parameter reaches the handler as Baudrate, null as an empty string.
    /// </summary>
    public class CommandChangeBaudrate : ICommand
    {
        public delegate void SEH(object sender, CommandChangeBaudrateArgs e);
        private readonly SEH _eh;
        public CommandChangeBaudrate(SEH eh)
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
            _eh(this, new CommandChangeBaudrateArgs(parameter is null ? "" : (string)parameter));
        }
    }

    public class CommandChangeBaudrateArgs : EventArgs
    {
        public string Baudrate { get; set; }

        public CommandChangeBaudrateArgs(string baudrate)
        {
            Baudrate = baudrate;
        }
    }
}
