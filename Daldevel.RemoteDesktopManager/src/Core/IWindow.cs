namespace Daldevel.RemoteDesktopManager.Core
{
    /// <summary>
    /// A window a message can be shown over.
    /// </summary>
    public interface IWindow
    {
        string Title { get; }
    }
}
