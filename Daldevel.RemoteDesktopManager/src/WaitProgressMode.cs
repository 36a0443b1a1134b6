namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Whether a wait progress blocks the window it is shown over (Modal) or not (Default).
    /// </summary>
    public enum WaitProgressMode
    {
        Default,
        Modal
    }
}
