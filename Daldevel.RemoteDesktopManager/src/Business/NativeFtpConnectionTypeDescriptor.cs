/*
 * Integrated FTP entries: file-transfer category, port 21 and ftp scheme like the FTP descriptor,
 * but with SupportEmbedded true and SupportExternal false, so they are reported as opening
 * embedded only.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativeFtpConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.FTPNative;

        public override string Name => "FTP (integrated)";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.FileTransfer;

        public override int DefaultPort => 21;

        public override string UrlScheme => "ftp";

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
