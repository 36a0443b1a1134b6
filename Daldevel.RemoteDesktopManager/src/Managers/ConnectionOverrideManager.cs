using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Lays over an entry the settings the way it is run needs.
    /// </summary>
    public static class ConnectionOverrideManager
    {
        /// <summary>
        /// LogoffBackgroundService: no user is there to answer, so the entry asks for nothing; it
        /// runs with the credentials it keeps or points at.
        /// </summary>
        public static void ApplyOverride(ConnectionEngine engine, Connection connection, OverrideMode mode)
        {
            if (mode == OverrideMode.LogoffBackgroundService)
            {
                connection.PromptCredentials = false;
                connection.Credentials.PromptForCredential = false;
                connection.Credentials.PromptForPassword = false;
            }
        }
    }
}
