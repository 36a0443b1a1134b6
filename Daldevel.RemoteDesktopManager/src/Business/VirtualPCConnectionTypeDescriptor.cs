/*
 * Describes the Virtual PC kind as a virtualization-category type with no host that reports no
 * macOS support; all of its values are fixed.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class VirtualPCConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.VirtualPC;

        public override string Name => "Virtual PC";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Virtualization;

        public override bool HasHost => false;

        public override bool SupportMacOS => false;
    }
}
