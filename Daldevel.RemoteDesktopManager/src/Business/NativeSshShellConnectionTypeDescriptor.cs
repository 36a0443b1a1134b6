/*
 * SSH shell entries: terminal category with Linux as the default operating system string, port 22,
 * ssh scheme, private keys and embedded opening supported, and SupportReconnectEmbedded returning
 * true.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativeSshShellConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SSHShell;

        public override string Name => "SSH shell";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override string DefaultOS => "Linux";

        public override int DefaultPort => 22;

        public override string UrlScheme => "ssh";

        public override bool SupportPrivateKey => true;

        public override bool SupportEmbedded => true;

        public override bool SupportReconnectEmbedded => true;
    }
}
