/*
 * Describes the XenServer console kind as a virtualization-category type on default port 443 that
 * supports embedded sessions and a parent hypervisor host, each a fixed value.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class XenServerConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.XenServerConsole;

        public override string Name => "XenServer console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Virtualization;

        public override int DefaultPort => 443;

        public override bool SupportEmbedded => true;

        public override bool SupportParentHypervisorHost => true;
    }
}
