/*
 * Describes the data source root in the Group category. It reports no host, no open action, no
 * external mode and no batch edit, so the root is kept out of bulk changes.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class RootTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.DataSourceRoot;

        public override string Name => "Root";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Group;

        public override bool HasHost => false;

        public override bool SupportOpen => false;

        public override bool SupportExternal => false;

        public override bool SupportBatchEdit => false;
    }
}
