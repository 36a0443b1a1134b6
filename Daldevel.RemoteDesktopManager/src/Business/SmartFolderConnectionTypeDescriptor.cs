/*
 * Describes the smart folder kind as a group-category type with no host and no external support;
 * every member returns a fixed value.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SmartFolderConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SmartFolder;

        public override string Name => "Smart folder";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Group;

        public override bool HasHost => false;

        public override bool SupportExternal => false;
    }
}
