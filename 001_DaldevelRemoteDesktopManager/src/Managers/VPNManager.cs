using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class VPNManager
    {
        /// <summary>
        /// A VPN is supported when it names a VPN application this program knows.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine, VPNConnection vpn)
        {
            return vpn != null && vpn.Application != VPNApplication.None && Enum.IsDefined(vpn.Application);
        }
    }
}
