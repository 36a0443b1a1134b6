/*
 * Describes the VMware kind as a virtualization-category type with default port 443 that supports
 * a parent hypervisor host; every member is constant.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class VMwareConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.VMware;

        public override string Name => "VMware";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Virtualization;

        public override int DefaultPort => 443;

        public override bool SupportParentHypervisorHost => true;
    }
}
