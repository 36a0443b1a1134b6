/*
 * Describes the pcAnywhere connection type by overriding base descriptor values: its type, its
 * display name, default port 5631, and that it reports no macOS support.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PCAnywhereConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.PCAnywhere;

        public override string Name => "pcAnywhere";

        public override int DefaultPort => 5631;

        public override bool SupportMacOS => false;
    }
}
