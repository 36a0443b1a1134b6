using System;
using Daldevel.RemoteDesktopManager.Business;
using Vpn;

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

        /// <summary>
        /// Brings up the entry's VPN through its application, unless it is up already.
        /// </summary>
        public static void OpenVPN(ConnectionEngine engine, Connection connection)
        {
            var vpn = connection.VPN;

            if (vpn.Mode == VPNMode.None || !IsSupported(engine, vpn) || VpnClient.IsConnected(vpn.Host))
            {
                return;
            }

            VpnClient.Connect(vpn.Application.ToString(), vpn.Host);
            LogManager.LogDebug("VPN opened: " + (vpn.VPNName ?? vpn.Host));
        }

        /// <summary>
        /// Takes the entry's VPN down; isPushed tells that the user asked for it.
        /// </summary>
        public static void CloseVPN(ConnectionEngine engine, Connection connection, bool isPushed)
        {
            var vpn = connection.VPN;

            if (!IsSupported(engine, vpn) || !VpnClient.IsConnected(vpn.Host))
            {
                return;
            }

            VpnClient.Disconnect(vpn.Host);
            LogManager.LogDebug((isPushed ? "VPN closed by the user: " : "VPN closed: ") + (vpn.VPNName ?? vpn.Host));
        }
    }
}
