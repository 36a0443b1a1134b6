/*
 * Describes the VMware remote console kind with virtualization category, default port 902 and
 * parent hypervisor host support; unlike the console kind, it does not override embedded support.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class VMwareVmrcConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.VMwareVmrc;

        public override string Name => "VMware remote console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Virtualization;

        public override int DefaultPort => 902;

        public override bool SupportParentHypervisorHost => true;
    }
}
