/*
 * iLO entries: console category, https scheme with default port 443, and SupportEmbedded true; the
 * same traits as the iDRAC descriptor apart from type and name.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ILOConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.ILO;

        public override string Name => "iLO";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Console;

        public override int DefaultPort => 443;

        public override string UrlScheme => "https";

        public override bool SupportEmbedded => true;
    }
}
