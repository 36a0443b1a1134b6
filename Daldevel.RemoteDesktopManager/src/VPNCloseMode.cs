namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// When a VPN an entry opened is closed again: never, when the work is done, or when the user confirms it.
    /// </summary>
    public enum VPNCloseMode
    {
        None,
        Before,
        Confirm
    }
}
