/*
 * Describes the CyberArk PSM proxy kind by overriding base descriptor values: a PAM entry with
 * subtype "Proxy", an ssh address scheme, port 22 unless set, and embedded support.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class CyberArkPSMProxyConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.CyberArkPSM;

        public override string ConnectionSubType => "Proxy";

        public override string Name => "CyberArk PSM proxy";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Pam;

        public override int DefaultPort => 22;

        public override string UrlScheme => "ssh";

        public override bool SupportEmbedded => true;
    }
}
