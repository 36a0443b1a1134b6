/*
 * The vault kind with the empty subtype, which IsOfType uses to tell it from the console kind
 * sharing its type.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class BeyondTrustPasswordSafeConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.BeyondTrustPasswordSafe;

        public override string Name => "BeyondTrust Password Safe";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Pam;

        /// <summary>
        /// A port above 0 also enables network scans.
        /// </summary>
        public override int DefaultPort => 443;

        public override string UrlScheme => "https";
    }
}
