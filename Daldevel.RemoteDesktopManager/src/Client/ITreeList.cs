namespace Daldevel.RemoteDesktopManager.Client
{
    /// <summary>
    /// A tree of entries.
    /// </summary>
    public interface ITreeList
    {
        void CollapseAll();
    }
}
