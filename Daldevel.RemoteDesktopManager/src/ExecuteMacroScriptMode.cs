namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Whether a session tool runs on the entry (Current) or on each of its sub-entries (SubConnections).
    /// </summary>
    public enum ExecuteMacroScriptMode
    {
        Current,
        SubConnections
    }
}
