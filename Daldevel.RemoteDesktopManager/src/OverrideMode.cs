namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The settings laid over an entry for the way it is run: LogoffBackgroundService, in the background with no user to answer.
    /// </summary>
    public enum OverrideMode
    {
        LogoffBackgroundService
    }
}
