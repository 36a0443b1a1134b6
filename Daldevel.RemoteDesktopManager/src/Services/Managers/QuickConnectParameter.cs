using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services.Managers
{
    /// <summary>
    /// What a quick connect opens: a host, an optional port, the entry type and the credentials.
    /// QuickConnectManager writes its error code here when it fails.
    /// </summary>
    public class QuickConnectParameter
    {
        public ConnectionType ConnectionType { get; set; }

        public string Domain { get; set; }

        /// <summary>
        /// Empty unless the quick connect failed; QuickConnectManager.ErrorCodeToLocalizedMessage
        /// turns it into its message.
        /// </summary>
        public string ErrorCode { get; set; }

        public string Host { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Zero: the type's default port.
        /// </summary>
        public int Port { get; set; }

        public string UserName { get; set; }
    }
}
