namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// How the entries are shown: as a tree of groups or as a flat list.
    /// </summary>
    public enum ViewMode
    {
        Tree,
        List
    }
}
