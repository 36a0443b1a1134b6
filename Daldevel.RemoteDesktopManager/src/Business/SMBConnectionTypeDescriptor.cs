/*
 * Describes the SMB type in the FileTransfer category with default port 445, the standard SMB
 * port, and the smb URL scheme.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SMBConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SMB;

        public override string Name => "SMB";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.FileTransfer;

        public override int DefaultPort => 445;

        public override string UrlScheme => "smb";
    }
}
