/*
 * Describes the gateway tunnel kind by overriding base descriptor values: category Other, port 443
 * by default, embedded opening supported and external opening reported as unsupported.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DaldevelGatewayTunnelConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.DaldevelGatewayTunnel;

        public override string Name => "Gateway tunnel";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Other;

        public override int DefaultPort => 443;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
