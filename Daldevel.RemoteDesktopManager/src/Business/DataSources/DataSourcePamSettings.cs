namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The PAM settings of a data source.
    /// </summary>
    public class DataSourcePamSettings
    {
        public bool IsAdvancedPowerShellSettingsSupported { get; set; }
    }
}
