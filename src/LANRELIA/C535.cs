using System;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Connection start: the parameter (a port name) reaches the handler as S1, null as an empty string.
    /// </summary>
    public class C535 : ICommand
    {
        public delegate void SEH(object sender, C635 e);
        private readonly SEH _eh;
        public C535(SEH eh)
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
            _eh(this, new C635(parameter is null ? "" : (string)parameter));
        }
    }

    public class C635 : EventArgs
    {
        public string S1 { get; set; }

        public C635(string s1)
        {
            S1 = s1;
        }
    }

    /// <summary>
    /// Baud rate change: the parameter reaches the handler as S1, null as an empty string.
    /// </summary>
    public class C537 : ICommand
    {
        public delegate void SEH(object sender, C637 e);
        private readonly SEH _eh;
        public C537(SEH eh)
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
            _eh(this, new C637(parameter is null ? "" : (string)parameter));
        }
    }

    public class C637 : EventArgs
    {
        public string S1 { get; set; }

        public C637(string s1)
        {
            S1 = s1;
        }
    }
}
