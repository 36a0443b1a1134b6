/*
 * Jump Desktop entries override only their ConnectionType and name; every other trait is
 * inherited.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class JumpDesktopConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.JumpDesktop;

        public override string Name => "Jump Desktop";
    }
}
