/*
 * SSH port forward entries: terminal category, port 22 and ssh scheme, with private-key support
 * and embedded opening reported true; SupportExternal is left to the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativePortForwardConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SSHPortForward;

        public override string Name => "SSH port forward";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override int DefaultPort => 22;

        public override string UrlScheme => "ssh";

        public override bool SupportPrivateKey => true;

        public override bool SupportEmbedded => true;
    }
}
