/*
 * Declares a delegate shaped like a standard EventHandler: sender object plus EventArgs.
 */
using System;

namespace ProjectExplorer.LANRELIA
{
    public delegate void DelegateSelectListViewItem(object o, EventArgs e);
}
