namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Something that hands out an entry, such as a tree or list of entries: the entry selected.
    /// </summary>
    public interface IConnectionSource
    {
        Business.Connection Connection { get; }
    }
}
