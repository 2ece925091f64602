/*
 * Empty EventArgs subclass that C558 passes to its handler on every execution.
 */
using System;

namespace ProjectExplorer.LANRELIA
{
    public class C658 : EventArgs
    {
    }
}
