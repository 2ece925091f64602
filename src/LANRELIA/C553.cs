using System;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Same pattern as C558: the handler gets an empty C653, whatever the parameter is.
    /// </summary>
    public class C553 : ICommand
    {
        public delegate void SEH(object sender, C653 e);
        private readonly SEH _eh;
        public C553(SEH eh)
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
            _eh(this, new C653());
        }
    }

    public class C653 : EventArgs
    {
    }

    /// <summary>
    /// Same pattern as C558: the handler gets an empty C654, whatever the parameter is.
    /// </summary>
    public class C554 : ICommand
    {
        public delegate void SEH(object sender, C654 e);
        private readonly SEH _eh;
        public C554(SEH eh)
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
            _eh(this, new C654());
        }
    }

    public class C654 : EventArgs
    {
    }

    /// <summary>
    /// Same pattern as C558: the handler gets an empty C655, whatever the parameter is.
    /// </summary>
    public class C555 : ICommand
    {
        public delegate void SEH(object sender, C655 e);
        private readonly SEH _eh;
        public C555(SEH eh)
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
            _eh(this, new C655());
        }
    }

    public class C655 : EventArgs
    {
    }

    /// <summary>
    /// Same pattern as C558: the handler gets an empty C656, whatever the parameter is.
    /// </summary>
    public class C556 : ICommand
    {
        public delegate void SEH(object sender, C656 e);
        private readonly SEH _eh;
        public C556(SEH eh)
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
            _eh(this, new C656());
        }
    }

    public class C656 : EventArgs
    {
    }

    /// <summary>
    /// Same pattern as C558: the handler gets an empty C657, whatever the parameter is.
    /// </summary>
    public class C557 : ICommand
    {
        public delegate void SEH(object sender, C657 e);
        private readonly SEH _eh;
        public C557(SEH eh)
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
            _eh(this, new C657());
        }
    }

    public class C657 : EventArgs
    {
    }

    /// <summary>
    /// Same pattern as C558: the handler gets an empty C661, whatever the parameter is.
    /// </summary>
    public class C561 : ICommand
    {
        public delegate void SEH(object sender, C661 e);
        private readonly SEH _eh;
        public C561(SEH eh)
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
            _eh(this, new C661());
        }
    }

    public class C661 : EventArgs
    {
    }

    /// <summary>
    /// Same pattern as C558: the handler gets an empty C662, whatever the parameter is.
    /// </summary>
    public class C562 : ICommand
    {
        public delegate void SEH(object sender, C662 e);
        private readonly SEH _eh;
        public C562(SEH eh)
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
            _eh(this, new C662());
        }
    }

    public class C662 : EventArgs
    {
    }
}
