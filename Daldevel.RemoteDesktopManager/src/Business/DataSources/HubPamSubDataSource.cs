using System;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The PAM part of a password hub data source.
    /// </summary>
    public class HubPamSubDataSource
    {
        /// <summary>
        /// The entry that holds the PAM's default PowerShell settings.
        /// </summary>
        public static readonly Guid DefaultPAMPowerShellSettingsId = new Guid("5B1E6C1F-2E0A-4D7C-9C53-2F6A9A3E1D40");
    }
}
