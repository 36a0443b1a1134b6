/*
 * Describes the CyberArk jump entry type, a PAM entry whose default port is 443, keeping the base
 * settings otherwise.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class CyberArkJumpConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.CyberArkJump;

        public override string Name => "CyberArk jump";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Pam;

        public override int DefaultPort => 443;
    }
}
