using System;
using System.Windows;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// A command that passes its parameter on as an int in CommandDeviceOffArgs. A null parameter becomes 0.
    /// </summary>
    public class CommandDeviceOff : ICommand
    {
        public delegate void SEH(object sender, CommandDeviceOffArgs e);

        private readonly SEH _eh;

        public CommandDeviceOff(SEH eh)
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
                // Only a boxed int casts here. A string parameter such as "1" from XAML throws
                // InvalidCastException.
                _eh(this, new CommandDeviceOffArgs((int)parameter));
            }
            else
            {
                _eh(this, new CommandDeviceOffArgs(0));
            }
        }
    }

    /// <summary>
    /// This is the same pattern as CommandDeviceOff, but it passes the int parameter in CommandDeviceResetArgs, with 0 for null.
    /// </summary>
    public class CommandDeviceReset : ICommand
    {
        public delegate void SEH(object sender, CommandDeviceResetArgs e);

        private readonly SEH _eh;

        public CommandDeviceReset(SEH eh)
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
                // As in CommandDeviceOff, only a boxed int parameter avoids InvalidCastException.
                _eh(this, new CommandDeviceResetArgs((int)parameter));
            }
            else
            {
                _eh(this, new CommandDeviceResetArgs(0));
            }
        }
    }
}
