namespace Daldevel.RemoteDesktopManager.Forms
{
    /// <summary>
    /// The program's main window, when one is shown.
    /// </summary>
    public interface IMainForm
    {
        Client.ITreeSource TreeSource { get; }

        /// <summary>
        /// Brings the window back from the dock, maximized when asked; false when it can't be.
        /// </summary>
        bool Restore(bool maximize);
    }
}
