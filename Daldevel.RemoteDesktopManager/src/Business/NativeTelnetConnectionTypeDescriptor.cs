/*
 * Telnet entries: terminal category, default port 23 and telnet scheme, with SupportEmbedded true
 * and external opening left to the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativeTelnetConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Telnet;

        public override string Name => "Telnet";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override int DefaultPort => 23;

        public override string UrlScheme => "telnet";

        public override bool SupportEmbedded => true;
    }
}
