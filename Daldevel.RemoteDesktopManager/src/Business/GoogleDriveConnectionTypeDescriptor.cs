/*
 * Google Drive entries: a cloud-category kind with HasHost false that reports support for embedded
 * opening and not for external opening, all through constant overrides.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class GoogleDriveConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.GoogleDrive;

        public override string Name => "Google Drive";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
