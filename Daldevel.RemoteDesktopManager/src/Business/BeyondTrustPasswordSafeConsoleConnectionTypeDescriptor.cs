/*
 * The console kind of the vault type; only its subtype sets it apart from the plain vault kind.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class BeyondTrustPasswordSafeConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.BeyondTrustPasswordSafe;

        /// <summary>
        /// IsOfType compares this without case, so "console" also matches.
        /// </summary>
        public override string ConnectionSubType => "Console";

        public override string Name => "BeyondTrust Password Safe console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Pam;

        public override int DefaultPort => 443;

        public override string UrlScheme => "https";

        /// <summary>
        /// After connecting, the connector shows the session in an embedded view.
        /// </summary>
        public override bool SupportEmbedded => true;
    }
}
