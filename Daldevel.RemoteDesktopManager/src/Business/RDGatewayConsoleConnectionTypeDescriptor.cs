/*
 * Describes the RD Gateway console type in the Console category with default port 443 (HTTPS). It
 * reports no macOS support.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class RDGatewayConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.RDGatewayConsole;

        public override string Name => "RD Gateway console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Console;

        public override int DefaultPort => 443;

        public override bool SupportMacOS => false;
    }
}
