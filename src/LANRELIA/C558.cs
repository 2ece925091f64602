/*
 * Wraps a handler delegate as an always-executable ICommand, and each Execute calls the handler
 * once with this command as sender and a new empty C658.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;

namespace ProjectExplorer.LANRELIA
{
    public class C558 : ICommand
    {
        public delegate void SEH(object sender, C658 e);

        private readonly SEH _eh;

        public C558(SEH eh)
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
            // Both branches build the same empty C658, so a null or non-null parameter makes no
            // difference to what the handler gets.
            if (!(parameter is null))
            {
                _eh(this, new C658());
            }
            else
            {
                _eh(this, new C658());
            }
        }
    }
}
