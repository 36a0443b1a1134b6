/*
 * Describes the Entra ID console kind by overriding base descriptor values: a Cloud entry with no
 * host that supports credentials and embedded opening but reports no external opening.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class EntraIDConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.EntraIDConsole;

        public override string Name => "Entra ID console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        public override bool SupportCredentials => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
