/*
 * Describes the PuTTY type, whose enum value is PuttyNG, as a Terminal with SSH port 22 and the
 * ssh URL scheme. It also reports private key support.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PuttyConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.PuttyNG;

        public override string Name => "PuTTY";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override int DefaultPort => 22;

        public override string UrlScheme => "ssh";

        public override bool SupportPrivateKey => true;
    }
}
