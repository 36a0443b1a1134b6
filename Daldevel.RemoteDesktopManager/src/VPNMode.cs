namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// When an entry opens its VPN.
    /// </summary>
    public enum VPNMode
    {
        None,
        AlwaysConnect
    }
}
