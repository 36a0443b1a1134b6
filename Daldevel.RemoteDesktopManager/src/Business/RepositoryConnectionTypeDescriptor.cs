/*
 * Describes the repository type in the Group category. It reports no host, no open action and no
 * external mode, so it acts as a container instead of a session.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class RepositoryConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Repository;

        public override string Name => "Repository";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Group;

        public override bool HasHost => false;

        public override bool SupportOpen => false;

        public override bool SupportExternal => false;
    }
}
