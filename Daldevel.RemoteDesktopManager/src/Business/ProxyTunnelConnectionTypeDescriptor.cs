/*
 * Describes the proxy tunnel type in the Other category with default port 1080, the standard SOCKS
 * port. It reports embedded support but no external mode.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ProxyTunnelConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.ProxyTunnel;

        public override string Name => "Proxy tunnel";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Other;

        public override int DefaultPort => 1080;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
