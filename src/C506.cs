namespace ProjectExplorer
{
    /// <summary>
    /// Element type of the collections P61-P63; no member of it is used.
    /// </summary>
    public class C506
    {
    }
}
