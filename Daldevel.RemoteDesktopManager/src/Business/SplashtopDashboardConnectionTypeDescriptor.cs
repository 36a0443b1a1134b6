/*
 * Describes the Splashtop dashboard kind as a web-category type with no host that supports
 * embedded sessions; each member overrides a base value with a constant.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SplashtopDashboardConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SplashtopDashboard;

        public override string Name => "Splashtop dashboard";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Web;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;
    }
}
