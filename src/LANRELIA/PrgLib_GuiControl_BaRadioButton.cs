using System;
using System.Windows;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// A command that passes its parameter on as an int in C681. A null parameter becomes 0.
    /// </summary>
    public class C581 : ICommand
    {
        public delegate void SEH(object sender, C681 e);

        private readonly SEH _eh;

        public C581(SEH eh)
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
                _eh(this, new C681((int)parameter));
            }
            else
            {
                _eh(this, new C681(0));
            }
        }
    }

    /// <summary>
    /// This is the same pattern as C581, but it passes the int parameter in C682, with 0 for null.
    /// </summary>
    public class C582 : ICommand
    {
        public delegate void SEH(object sender, C682 e);

        private readonly SEH _eh;

        public C582(SEH eh)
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
                // As in C581, only a boxed int parameter avoids InvalidCastException.
                _eh(this, new C682((int)parameter));
            }
            else
            {
                _eh(this, new C682(0));
            }
        }
    }
}
