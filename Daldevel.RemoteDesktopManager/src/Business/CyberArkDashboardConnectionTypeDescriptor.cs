/*
 * Describes the CyberArk dashboard entry type, a PAM entry reached over https on port 443 by
 * default and shown embedded in the application.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class CyberArkDashboardConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.CyberArkDashboard;

        public override string Name => "CyberArk dashboard";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Pam;

        public override int DefaultPort => 443;

        public override string UrlScheme => "https";

        public override bool SupportEmbedded => true;
    }
}
