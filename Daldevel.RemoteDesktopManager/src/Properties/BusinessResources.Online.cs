namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// Names of the business layer.
    /// </summary>
    public static partial class BusinessResources
    {
        public static string DataSourceType_DOD => "Online Drive";
    }
}
