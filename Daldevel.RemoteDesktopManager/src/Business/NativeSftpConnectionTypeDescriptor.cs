/*
 * SFTP entries: file-transfer category, default port 22 and sftp scheme, reporting private-key
 * support and embedded opening, with SupportExternal false so they are not opened in an outside
 * program.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativeSftpConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SFTP;

        public override string Name => "SFTP";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.FileTransfer;

        public override int DefaultPort => 22;

        public override string UrlScheme => "sftp";

        public override bool SupportPrivateKey => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
