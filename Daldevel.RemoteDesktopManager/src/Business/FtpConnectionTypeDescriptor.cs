/*
 * Fixed traits of FTP entries: file-transfer category, default port 21 and the ftp URL scheme,
 * each a constant override of the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class FtpConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.FTP;

        public override string Name => "FTP";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.FileTransfer;

        public override int DefaultPort => 21;

        public override string UrlScheme => "ftp";
    }
}
