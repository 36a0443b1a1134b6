/*
 * Describes the Windows Virtual PC kind with virtualization category, no host and no macOS
 * support, the same fixed values the Virtual PC kind gives.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class WindowsVirtualPCConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.WindowsVirtualPC;

        public override string Name => "Windows Virtual PC";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Virtualization;

        public override bool HasHost => false;

        public override bool SupportMacOS => false;
    }
}
