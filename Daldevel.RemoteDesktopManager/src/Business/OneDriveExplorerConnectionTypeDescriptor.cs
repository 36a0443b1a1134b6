/*
 * OneDrive explorer entries: a cloud-category kind with HasHost false, reported as opening
 * embedded only through SupportEmbedded true and SupportExternal false.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class OneDriveExplorerConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.OneDriveExplorer;

        public override string Name => "OneDrive explorer";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
