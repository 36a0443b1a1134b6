/*
 * Describes the remote assistance type. It reports no host and no macOS support, so it does not
 * rely on a host field.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class RemoteAssistanceConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.RemoteAssistance;

        public override string Name => "Remote assistance";

        public override bool HasHost => false;

        public override bool SupportMacOS => false;
    }
}
