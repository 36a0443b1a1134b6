/*
 * Describes the CyberArk PSM entry type, a PAM entry for Windows hosts opened with the rdp scheme,
 * on port 3389 by default, and shown embedded.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class CyberArkPSMConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.CyberArkPSM;

        public override string Name => "CyberArk PSM";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Pam;

        public override string DefaultOS => "Windows";

        public override int DefaultPort => 3389;

        public override string UrlScheme => "rdp";

        public override bool SupportEmbedded => true;
    }
}
