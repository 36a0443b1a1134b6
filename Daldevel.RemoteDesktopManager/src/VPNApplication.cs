/*
 * VPN choices: none, OpenVPN, WireGuard or IPSec.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum VPNApplication
    {
        None,
        OpenVPN,
        WireGuard,
        IPSec
    }
}
