/*
 * Describes the PAM account type in the Pam category. It reports no host, credential support, no
 * open action and no external mode, which sets it apart from host-based session types.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PamConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.PamSecret;

        public override string Name => "PAM account";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Pam;

        public override bool HasHost => false;

        public override bool SupportCredentials => true;

        public override bool SupportOpen => false;

        public override bool SupportExternal => false;
    }
}
