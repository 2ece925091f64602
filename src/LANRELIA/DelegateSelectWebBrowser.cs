/*
 * Declares a delegate that takes a single URL string and returns nothing.
 */
namespace ProjectExplorer.LANRELIA
{
    public delegate void DelegateSelectWebBrowser(string url);
}
