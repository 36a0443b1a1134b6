namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kinds of debug information that are logged.
    /// </summary>
    [System.Flags]
    public enum DebugLevel
    {
        None = 0,
        Error = 1,
        Connection = 2
    }
}
