/*
 * Google Workspace entries: a cloud-category kind with HasHost false, reported as opening embedded
 * and not externally.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class GoogleWorkspaceConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.GoogleWorkspace;

        public override string Name => "Google Workspace";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        /// <summary>
        /// Returns true, so credentials apply to this kind even though it has no host.
        /// </summary>
        public override bool SupportCredentials => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
