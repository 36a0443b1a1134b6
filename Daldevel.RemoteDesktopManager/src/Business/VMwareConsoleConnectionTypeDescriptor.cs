/*
 * Describes the VMware console kind as a virtualization-category type on default port 902 that
 * supports embedded sessions and a parent hypervisor host, all through fixed overrides.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class VMwareConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.VMwareConsole;

        public override string Name => "VMware console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Virtualization;

        public override int DefaultPort => 902;

        public override bool SupportEmbedded => true;

        public override bool SupportParentHypervisorHost => true;
    }
}
