/*
 * A privileged-access web session kind; the base descriptor supplies every setting not overridden
 * here.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class BeyondTrustAdminSessionConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.BeyondTrustAdminSession;

        public override string Name => "BeyondTrust admin session";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Pam;

        public override int DefaultPort => 443;

        public override string UrlScheme => "https";
    }
}
