/*
 * SQL Server console entries: console category, default port 1433, and SupportMacOS returning
 * false, so this kind is reported unavailable on macOS.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class MsSQLServerConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.MsSQLServerConsole;

        public override string Name => "SQL Server console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Console;

        public override int DefaultPort => 1433;

        public override bool SupportMacOS => false;
    }
}
