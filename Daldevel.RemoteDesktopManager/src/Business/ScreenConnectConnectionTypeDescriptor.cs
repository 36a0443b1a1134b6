/*
 * Describes the ScreenConnect type in the Web category, reached over HTTPS: default port 443 with
 * the https URL scheme.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ScreenConnectConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.ScreenConnect;

        public override string Name => "ScreenConnect";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Web;

        public override int DefaultPort => 443;

        public override string UrlScheme => "https";
    }
}
