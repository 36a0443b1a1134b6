/*
 * iDRAC entries: console category reached over https on port 443 by default, with SupportEmbedded
 * true; the same traits as the iLO descriptor apart from type and name.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class IDracConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.IDrac;

        public override string Name => "iDRAC";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Console;

        public override int DefaultPort => 443;

        public override string UrlScheme => "https";

        public override bool SupportEmbedded => true;
    }
}
