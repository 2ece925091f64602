/*
 * Two commands that call a stored handler with a new args object. C530 ignores its parameter;
 * CommandRead passes its parameter on as an SdoRdReq.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ProjectExplorer.FCP;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// The handler always gets a new empty CommandNoArgs, whatever the parameter is.
    /// </summary>
    public class C530 : ICommand
    {
        private C530.SEH _eh;

        public C530(SEH eh)
        {
            this._eh = eh;
        }

        /// <summary>
        /// Always true for both commands, so the UI never disables them.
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
                // The parameter is dropped here.
                _eh(this, new CommandNoArgs());
            }
            else
            {
                _eh(this, new CommandNoArgs());

            }
        }

        public delegate void SEH(object sender, CommandNoArgs e);

    }

    public class CommandRead : ICommand
    {
        private CommandRead.SEH _eh;

        public CommandRead(SEH eh)
        {
            this._eh = eh;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {

            if (parameter != null)
            {
                // A parameter of any other type than SdoRdReq throws InvalidCastException before
                // the handler runs.
                _eh(this, new CommandReadArgs((SdoRdReq) parameter));
            }
            else
            {
                // With a null parameter, the handler receives CommandReadArgs built with null, so
                // it must allow a missing request.
                _eh(this, new CommandReadArgs(null));

            }
        }

        public delegate void SEH(object sender, CommandReadArgs e);

    }




}
