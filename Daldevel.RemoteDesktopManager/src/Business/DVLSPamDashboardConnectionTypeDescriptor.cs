/*
 * Describes the PAM dashboard kind by overriding base descriptor values: a PAM entry with no host
 * that supports embedded opening and reports no external opening.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DVLSPamDashboardConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.DVLSPamDashboard;

        public override string Name => "PAM dashboard";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Pam;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
