/*
 * Describes the WebDAV kind as a file-transfer-category type that defaults to port 443 with the
 * https scheme and supports embedded sessions, all as constants.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class WebDavConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.WebDav;

        public override string Name => "WebDAV";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.FileTransfer;

        public override int DefaultPort => 443;

        public override string UrlScheme => "https";

        public override bool SupportEmbedded => true;
    }
}
