/*
 * TFTP entries: file-transfer category, default port 69 and tftp scheme; SupportCredentials
 * returns false, and they are reported as opening embedded only.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativeTftpConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.TFTP;

        public override string Name => "TFTP";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.FileTransfer;

        public override int DefaultPort => 69;

        public override string UrlScheme => "tftp";

        public override bool SupportCredentials => false;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
