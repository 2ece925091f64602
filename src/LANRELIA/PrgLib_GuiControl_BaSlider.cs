using System;
using System.Windows;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// A command that is always executable. It forwards every execution to the handler with an
    /// empty C671.
    /// </summary>
    public class C571 : ICommand
    {
        public delegate void SEH(object sender, C671 e);
        private readonly SEH _eh;
        public C571(SEH eh)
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
                _eh(this, new C671());
            }
            else
            {
                _eh(this, new C671());
            }
        }
    }

    /// <summary>
    /// This is the same pattern as C571, but the handler receives an empty C672.
    /// </summary>
    public class C572 : ICommand
    {
        public delegate void SEH(object sender, C672 e);
        private readonly SEH _eh;
        public C572(SEH eh)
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
                _eh(this, new C672());
            }
            else
            {
                _eh(this, new C672());
            }
        }
    }
    /// <summary>
    /// This is the same pattern as C571, but the handler receives an empty C673.
    /// </summary>
    public class C573 : ICommand
    {
        public delegate void SEH(object sender, C673 e);
        private readonly SEH _eh;
        public C573(SEH eh)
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
                _eh(this, new C673());
            }
            else
            {
                _eh(this, new C673());
            }
        }
    }
}
