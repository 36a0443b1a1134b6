namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Why the data source was locked: idle, the computer locked or sleeping, or the program exited.
    /// </summary>
    public enum AutoDisconnectState
    {
        None,
        Idle,
        Locked,
        Exited
    }
}
