/*
 * Describes the Spiceworks kind as a web-category type that defaults to port 443 with the https
 * scheme; all of its members are fixed overrides.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SpiceworksConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Spiceworks;

        public override string Name => "Spiceworks";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Web;

        public override int DefaultPort => 443;

        public override string UrlScheme => "https";
    }
}
