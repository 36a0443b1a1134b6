/*
 * Describes the VirtualBox kind as a virtualization-category type with no host that supports a
 * parent hypervisor host; each member returns a constant.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class VirtualBoxConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.VirtualBox;

        public override string Name => "VirtualBox";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Virtualization;

        public override bool HasHost => false;

        public override bool SupportParentHypervisorHost => true;
    }
}
