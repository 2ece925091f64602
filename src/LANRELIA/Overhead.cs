/*
 * Command classes that adapt WPF ICommand to a handler delegate given at construction; Execute
 * wraps the parameter in a matching EventArgs and calls that handler synchronously. CanExecute is
 * constant true and CanExecuteChanged is never raised here, so bound controls stay enabled.
 * Parameters are handled in different ways: some commands cast to string, one to bool, one to
 * FCP.SdoWrReq, and several ignore the parameter. A null parameter becomes null, "-1" or false
 * depending on the command. The handler is invoked without a null check, so each command needs a
 * non-null delegate before Execute is called.
 */
using System;
using System.Windows.Input;

namespace ProjectExplorer.LANRELIA {
    public class CommandNoArgs : EventArgs {
        public CommandNoArgs() {
        }
    }
    /// <summary>
    /// Holds an FCP.SdoRdReq given at construction. The setter lets a receiver replace it.
    /// </summary>
    public class CommandReadArgs : EventArgs {
        public FCP.SdoRdReq ReadRequest { get; set; }
        public CommandReadArgs(FCP.SdoRdReq readRequest) {
            ReadRequest = readRequest;
        }
    }
    /// <summary>
    /// Passes an FCP.SdoWrReq from the command parameter to the handler inside CommandWriteArgs.
    /// </summary>
    public class CommandWrite : ICommand {
        /// <summary>
        /// Called on the thread that calls Execute. An exception thrown by the handler propagates
        /// to that caller.
        /// </summary>
        private SEH _eh;
        public CommandWrite(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        /// <summary>
        /// CanExecute never changes, so nothing here raises this event.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// A non-null parameter must be an FCP.SdoWrReq or the cast throws InvalidCastException
        /// before the handler runs; a null parameter reaches the handler as a null WriteRequest.
        /// </summary>
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandWriteArgs((FCP.SdoWrReq)parameter));
            else
                _eh.Invoke(this, new CommandWriteArgs(null));
        }
        /// <summary>
        /// Each command nests its own SEH, so these delegate types are distinct per command even
        /// where their shapes match.
        /// </summary>
        public delegate void SEH(object sender, CommandWriteArgs e);
    }
    public class CommandWriteArgs : EventArgs {
        public FCP.SdoWrReq WriteRequest { get; set; }
        public CommandWriteArgs(FCP.SdoWrReq writeRequest) {
            WriteRequest = writeRequest;
        }
    }
    /// <summary>
    /// A non-null parameter must be a string, or the cast throws InvalidCastException. A null
    /// parameter reaches the handler as S1 = null.
    /// </summary>
    public class CommandGotoOpMode : ICommand {
        private SEH _eh;
        public CommandGotoOpMode(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandGotoOpModeArgs((string)parameter));
            else
                _eh.Invoke(this, new CommandGotoOpModeArgs(null));
        }
        public delegate void SEH(object sender, CommandGotoOpModeArgs e);
    }
    public class CommandGotoOpModeArgs : EventArgs {
        public String S1 { get; set; }
        public CommandGotoOpModeArgs(String s1) {
            S1 = s1;
        }
    }
    /// <summary>
    /// Both branches build the same empty args, so any parameter, including one of any type, is
    /// accepted and ignored.
    /// </summary>
    public class CommandPreOperational : ICommand {
        private SEH _eh;
        public CommandPreOperational(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandPreOperationalArgs());
            else
                _eh.Invoke(this, new CommandPreOperationalArgs());
        }
        public delegate void SEH(object sender, CommandPreOperationalArgs e);
    }
    public class CommandPreOperationalArgs : EventArgs {
        public CommandPreOperationalArgs() {
        }
    }
    /// <summary>
    /// Unlike the other string commands, null is replaced by "-1". Execute(null) gives S1 "-1" and
    /// Execute("3") gives "3", so the handler never sees null, but an explicit "-1" looks the same
    /// as no parameter.
    /// </summary>
    public class CommandMemFlash : ICommand {
        private SEH _eh;
        public CommandMemFlash(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandMemFlashArgs((string)parameter));
            else
                _eh.Invoke(this, new CommandMemFlashArgs("-1"));
        }
        public delegate void SEH(object sender, CommandMemFlashArgs e);
    }
    public class CommandMemFlashArgs : EventArgs {
        public string S1 { get; set; }
        public CommandMemFlashArgs(string s1) {
            S1 = s1;
        }
    }
    /// <summary>
    /// The parameter is ignored. Both branches raise empty args.
    /// </summary>
    public class CommandScanBus : ICommand {
        private SEH _eh;
        public CommandScanBus(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandScanBusArgs());
            else
                _eh.Invoke(this, new CommandScanBusArgs());
        }
        public delegate void SEH(object sender, CommandScanBusArgs e);
    }
    public class CommandScanBusArgs : EventArgs {
        public CommandScanBusArgs() {
        }
    }
    /// <summary>
    /// Same handling as the other string commands: non-string values throw InvalidCastException and
    /// null arrives as S1 = null.
    /// </summary>
    public class CommandNodeGuardOnOff : ICommand {
        private SEH _eh;
        public CommandNodeGuardOnOff(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandNodeGuardOnOffArgs((string)parameter));
            else
                _eh.Invoke(this, new CommandNodeGuardOnOffArgs(null));
        }
        public delegate void SEH(object sender, CommandNodeGuardOnOffArgs e);
    }
    public class CommandNodeGuardOnOffArgs : EventArgs {
        public string S1 { get; set; }
        public CommandNodeGuardOnOffArgs(string s1) {
            S1 = s1;
        }
    }
    /// <summary>
    /// The parameter is ignored. Both branches raise empty args.
    /// </summary>
    public class CommandNodeStart : ICommand {
        private SEH _eh;
        public CommandNodeStart(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandNodeStartArgs());
            else
                _eh.Invoke(this, new CommandNodeStartArgs());
        }
        public delegate void SEH(object sender, CommandNodeStartArgs e);
    }
    public class CommandNodeStartArgs : EventArgs {
        public CommandNodeStartArgs() {
        }
    }
    /// <summary>
    /// A string parameter is passed through as S1. Null stays null, and another type throws
    /// InvalidCastException.
    /// </summary>
    public class CommandNodePreopOnOff : ICommand {
        private SEH _eh;
        public CommandNodePreopOnOff(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandNodePreopOnOffArgs((string)parameter));
            else
                _eh.Invoke(this, new CommandNodePreopOnOffArgs(null));
        }
        public delegate void SEH(object sender, CommandNodePreopOnOffArgs e);
    }
    public class CommandNodePreopOnOffArgs : EventArgs {
        public string S1 { get; set; }
        public CommandNodePreopOnOffArgs(string s1) {
            S1 = s1;
        }
    }
    /// <summary>
    /// A string parameter is passed through as S1. Null stays null, and another type throws
    /// InvalidCastException.
    /// </summary>
    public class CommandNodeSdo : ICommand {
        private SEH _eh;
        public CommandNodeSdo(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandNodeSdoArgs((string)parameter));
            else
                _eh.Invoke(this, new CommandNodeSdoArgs(null));
        }
        public delegate void SEH(object sender, CommandNodeSdoArgs e);
    }
    public class CommandNodeSdoArgs : EventArgs {
        public string S1 { get; set; }
        public CommandNodeSdoArgs(string s1) {
            S1 = s1;
        }
    }
    /// <summary>
    /// A string parameter is passed through as S1. Null stays null, and another type throws
    /// InvalidCastException.
    /// </summary>
    public class CommandNodeSync : ICommand {
        private SEH _eh;
        public CommandNodeSync(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandNodeSyncArgs((string)parameter));
            else
                _eh.Invoke(this, new CommandNodeSyncArgs(null));
        }
        public delegate void SEH(object sender, CommandNodeSyncArgs e);
    }
    public class CommandNodeSyncArgs : EventArgs {
        public string S1 { get; set; }
        public CommandNodeSyncArgs(string s1) {
            S1 = s1;
        }
    }
    /// <summary>
    /// (bool)parameter unboxes, so only a boxed bool works. The string "true" from XAML throws
    /// InvalidCastException. Null maps to false, so Execute(null) and Execute(false) give the
    /// handler the same A.
    /// </summary>
    public class CommandMemCheck : ICommand {
        private SEH _eh;
        public CommandMemCheck(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandMemCheckArgs((bool)parameter));
            else
                _eh.Invoke(this, new CommandMemCheckArgs(false));
        }
        public delegate void SEH(object sender, CommandMemCheckArgs e);
    }
    public class CommandMemCheckArgs : EventArgs {
        public bool A { get; set; }
        public CommandMemCheckArgs(bool a) {
            A = a;
        }
    }
    /// <summary>
    /// The parameter is ignored. Both branches raise empty args.
    /// </summary>
    public class CommandStopAccess : ICommand {
        private SEH _eh;
        public CommandStopAccess(SEH eh) {
            _eh = eh;
        }
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) {
            if(parameter != null)
                _eh.Invoke(this, new CommandStopAccessArgs());
            else
                _eh.Invoke(this, new CommandStopAccessArgs());
        }
        public delegate void SEH(object sender, CommandStopAccessArgs e);
    }
    public class CommandStopAccessArgs : EventArgs {
        public CommandStopAccessArgs() {
        }
    }
}
