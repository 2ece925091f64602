using System;
using System.Windows;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Event data with no payload for the C571 command.
    /// </summary>
    public class C671 : EventArgs
    {
    }


    public class C672 : EventArgs
    {
    }

    public class C673 : EventArgs
    {
    }
}
