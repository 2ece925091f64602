using System;
using System.Windows;
using System.Windows.Input;
using ProjectExplorer.FCP;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// The handler always gets a new empty C630, whatever the parameter is.
    /// </summary>
    public class C530 : ICommand
    {
        private C530.SEH _eh;

        public C530(SEH eh)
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
                _eh(this, new C630());
            }
            else
            {
                _eh(this, new C630());

            }
        }

        public delegate void SEH(object sender, C630 e);

    }

    /// <summary>
    /// A non-null parameter must be an SdoRdReq or the cast throws; null is passed on as a null
    /// request.
    /// </summary>
    public class C531 : ICommand
    {
        private C531.SEH _eh;

        public C531(SEH eh)
        {
            this._eh = eh;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Never raised, because CanExecute always returns true.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {

            if (parameter != null)
            {
                _eh(this, new C631((SdoRdReq) parameter));
            }
            else
            {
                _eh(this, new C631(null));

            }
        }

        public delegate void SEH(object sender, C631 e);

    }




}
