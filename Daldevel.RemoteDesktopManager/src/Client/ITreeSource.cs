namespace Daldevel.RemoteDesktopManager.Client
{
    /// <summary>
    /// A pane that shows the entries in a tree.
    /// </summary>
    public interface ITreeSource
    {
        ITreeList TreeView { get; }
    }
}
