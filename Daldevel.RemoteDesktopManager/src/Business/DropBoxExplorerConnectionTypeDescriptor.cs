/*
 * Describes the Dropbox explorer kind by overriding base descriptor values: a Cloud entry with no
 * host, embedded opening supported and external opening reported as unsupported.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DropBoxExplorerConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.DropBoxExplorer;

        public override string Name => "Dropbox explorer";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
