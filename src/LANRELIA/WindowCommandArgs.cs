using System;
using System.Windows;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Event data with no payload for the CommandPlcCommandExec command.
    /// </summary>
    public class CommandPlcCommandExecArgs : EventArgs
    {
    }


    public class CommandWindowArgs : EventArgs
    {
    }

    public class CommandWindowPauseArgs : EventArgs
    {
    }
}
