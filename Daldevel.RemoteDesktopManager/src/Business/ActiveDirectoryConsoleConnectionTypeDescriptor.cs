/*
 * Fills in the Active Directory console kind by overriding base descriptor values; values it does
 * not override come from ConnectionTypeCoreDescriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ActiveDirectoryConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.ActiveDirectoryConsole;

        public override string Name => "Active Directory console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Console;

        /// <summary>
        /// 389 is the standard LDAP port.
        /// </summary>
        public override int DefaultPort => 389;

        public override bool SupportMacOS => false;
    }
}
