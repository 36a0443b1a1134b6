/*
 * SSH tunnel entries: terminal category, port 22, ssh scheme, with private-key support and
 * embedded opening reported true; external opening is left to the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativeSshTunnelConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SSHTunnel;

        public override string Name => "SSH tunnel";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override int DefaultPort => 22;

        public override string UrlScheme => "ssh";

        public override bool SupportPrivateKey => true;

        public override bool SupportEmbedded => true;
    }
}
