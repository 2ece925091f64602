/*
 * Gives each payload-free action its own command class. The generic base binds a handler to one
 * EventArgs type, and each subclass fixes that type so its handler has a distinct signature.
 */
using System;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Same pattern as C558: always executable, and calls the handler with new empty args of type
    /// T, whatever the parameter is. CommandConnectionStop, CommandRefreshProjects, C554-C557,
    /// CommandDebug and CommandLogin are commands of this kind.
    /// </summary>
    public class CommandEmpty<T> : ICommand where T : EventArgs, new()
    {
        /// <summary>
        /// Typed on T, so a handler written for one command cannot be attached to a command with
        /// different args.
        /// </summary>
        public delegate void SEH(object sender, T e);
        private readonly SEH _eh;
        public CommandEmpty(SEH eh)
        {
            _eh = eh;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Required by ICommand; because CanExecute is constant, nothing here raises it.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // The parameter is ignored and a fresh args object is made on every call, so handlers
            // share no state through it.
            _eh(this, new T());
        }
    }

    public class CommandConnectionStop : CommandEmpty<CommandConnectionStopArgs>
    {
        public CommandConnectionStop(SEH eh) : base(eh) { }
    }

    /// <summary>
    /// Empty args types exist only to give each command its own type parameter.
    /// </summary>
    public class CommandConnectionStopArgs : EventArgs
    {
    }

    public class CommandRefreshProjects : CommandEmpty<CommandRefreshProjectsArgs>
    {
        public CommandRefreshProjects(SEH eh) : base(eh) { }
    }

    public class CommandRefreshProjectsArgs : EventArgs
    {
    }

    public class C554 : CommandEmpty<C654>
    {
        public C554(SEH eh) : base(eh) { }
    }

    public class C654 : EventArgs
    {
    }

    public class C555 : CommandEmpty<C655>
    {
        public C555(SEH eh) : base(eh) { }
    }

    public class C655 : EventArgs
    {
    }

    public class C556 : CommandEmpty<C656>
    {
        public C556(SEH eh) : base(eh) { }
    }

    public class C656 : EventArgs
    {
    }

    public class C557 : CommandEmpty<C657>
    {
        public C557(SEH eh) : base(eh) { }
    }

    public class C657 : EventArgs
    {
    }

    public class CommandDebug : CommandEmpty<CommandDebugArgs>
    {
        public CommandDebug(SEH eh) : base(eh) { }
    }

    public class CommandDebugArgs : EventArgs
    {
    }

    public class CommandLogin : CommandEmpty<CommandLoginArgs>
    {
        public CommandLogin(SEH eh) : base(eh) { }
    }

    public class CommandLoginArgs : EventArgs
    {
    }
}
