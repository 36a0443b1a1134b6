/*
 * Hyper-V console entries: virtualization category, default port 2179, SupportMacOS false, and
 * SupportParentHypervisorHost returning true for this kind.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class HyperVConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.HyperVConsole;

        public override string Name => "Hyper-V console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Virtualization;

        public override int DefaultPort => 2179;

        public override bool SupportMacOS => false;

        public override bool SupportParentHypervisorHost => true;
    }
}
