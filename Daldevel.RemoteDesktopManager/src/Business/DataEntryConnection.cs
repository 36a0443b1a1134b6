/*
 * Keeps one data entry's kinds, as an array of type infos, beside its host, credentials, one-time
 * password and web extension values; HasType searches those kinds.
 */
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A data entry (web login, one-time password, secure note ...): its kinds and its own values.
    /// </summary>
    public class DataEntryConnection
    {
        public DataEntryConnectionTypeInfo[] ConnectionTypeInfos { get; set; } = new DataEntryConnectionTypeInfo[0];

        public string Host { get; set; }

        public int Port { get; set; }

        public string UrlMain { get; set; }

        public string UserName { get; set; }

        public string Domain { get; set; }

        public string Password { get; set; }

        public string CredentialConnectionID { get; set; }

        public OTPInfo OTP { get; set; }

        public bool WebEnableWebBrowserExtension { get; set; }

        public WebBrowserExtensionMode WebBrowserExtensionMode { get; set; }

        /// <summary>
        /// False when ConnectionTypeInfos was set to null or is empty; otherwise true once any info
        /// has the given type, so duplicates change nothing.
        /// </summary>
        public bool HasType(DataEntryConnectionType type)
        {
            return ConnectionTypeInfos != null && ConnectionTypeInfos.Any(info => info.DataEntryConnectionType == type);
        }
    }
}
