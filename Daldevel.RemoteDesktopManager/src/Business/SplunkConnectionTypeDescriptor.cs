/*
 * Describes the Splunk kind as a web-category type whose default port is 8000 and whose URL scheme
 * is https, all as fixed values.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SplunkConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Splunk;

        public override string Name => "Splunk";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Web;

        public override int DefaultPort => 8000;

        public override string UrlScheme => "https";
    }
}
