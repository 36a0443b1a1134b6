/*
 * Describes the database kind by overriding base descriptor values: a Console entry that reports
 * support for a connection string.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DatabaseConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Database;

        public override string Name => "Database";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Console;

        public override bool SupportConnectionString => true;
    }
}
