/*
 * Describes the VPN kind as a VPN-category type; SupportLinkableVPN ignores its entry and
 * application arguments, including a null application, and always returns false.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class VPNConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.VPN;

        public override string Name => "VPN";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.VPN;

        /// <summary>
        /// A VPN is not opened through another VPN.
        /// </summary>
        public override bool SupportLinkableVPN(Connection connection, VPNApplication? application)
        {
            return false;
        }
    }
}
