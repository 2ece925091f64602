/*
 * Wraps a handler as a command that passes its string parameter, boxed in C515, to that handler.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA
{
    public class C514 : ICommand
    {
        private C514.SEH _eh;

        public C514(SEH eh)
        {
            this._eh = eh;
        }

        /// <summary>
        /// Always true, so the command can run at any time.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {

            if (parameter != null)
            {
                // The cast throws InvalidCastException if the parameter is not a string.
                _eh(this, new C515((string)parameter));
            }
            else
            {
                // A null parameter reaches the handler as an empty string.
                _eh(this, new C515(""));

            }
        }

        public delegate void SEH(object sender, C515 e);

    }

    public class C515 : EventArgs
    {
        public string S1 { get; set; }

        public C515(string s1)
        {
            this.S1 = s1;
        }
    }
}
