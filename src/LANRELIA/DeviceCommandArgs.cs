using System;
using System.Windows;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Carries the int parameter of the command. It is 0 when the command was executed with null.
    /// </summary>
    public class CommandDeviceOffArgs : EventArgs
    {
        public int NodeId { get; set; }
        public CommandDeviceOffArgs(int nodeId)
        {
            NodeId = nodeId;
        }
    }

    /// <summary>
    /// Carries the int parameter of the CommandDeviceReset command. It is 0 when the parameter was null.
    /// </summary>
    public class CommandDeviceResetArgs : EventArgs
    {
        public int NodeId { get; set; }
        public CommandDeviceResetArgs(int nodeId)
        {
            NodeId = nodeId;
        }
    }
}
