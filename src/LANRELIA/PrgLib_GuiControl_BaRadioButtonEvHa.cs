using System;
using System.Windows;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Carries the int parameter of the command. It is 0 when the command was executed with null.
    /// </summary>
    public class C681 : EventArgs
    {
        public int A { get; set; }
        public C681(int a)
        {
            A = a;
        }
    }

    /// <summary>
    /// Carries the int parameter of the C582 command. It is 0 when the parameter was null.
    /// </summary>
    public class C682 : EventArgs
    {
        public int A { get; set; }
        public C682(int a)
        {
            A = a;
        }
    }
}
