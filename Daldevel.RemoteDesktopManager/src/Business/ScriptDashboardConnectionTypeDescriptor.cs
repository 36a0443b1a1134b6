/*
 * Describes the script dashboard type in the Other category. It reports no host, embedded support
 * and no external mode, so it runs only inside the application.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ScriptDashboardConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.ScriptDashboard;

        public override string Name => "Script dashboard";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Other;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
