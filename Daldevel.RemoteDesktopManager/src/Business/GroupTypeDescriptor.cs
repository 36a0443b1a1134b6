/*
 * Folder entries: the Group ConnectionType shown under the name Folder, in the group category,
 * with SupportExternal returning false.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class GroupTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Group;

        public override string Name => "Folder";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Group;

        public override bool SupportExternal => false;
    }
}
