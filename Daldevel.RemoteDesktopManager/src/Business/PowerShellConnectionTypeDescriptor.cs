/*
 * Describes the PowerShell type in the Console category with default port 5985, the standard HTTP
 * port for WinRM remoting.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PowerShellConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.PowerShell;

        public override string Name => "PowerShell";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Console;

        public override int DefaultPort => 5985;
    }
}
