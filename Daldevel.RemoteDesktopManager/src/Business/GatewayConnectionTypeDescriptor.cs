/*
 * Gateway entries override only their ConnectionType, display name and default port 443; every
 * other trait comes from the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class GatewayConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Gateway;

        public override string Name => "Gateway";

        public override int DefaultPort => 443;
    }
}
