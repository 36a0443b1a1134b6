/*
 * SCP entries: file-transfer category, default port 22 and scp scheme, reporting private-key
 * support and embedded opening, with SupportExternal false so they are not opened in an outside
 * program.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativeScpConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SCP;

        public override string Name => "SCP";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.FileTransfer;

        public override int DefaultPort => 22;

        public override string UrlScheme => "scp";

        public override bool SupportPrivateKey => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
