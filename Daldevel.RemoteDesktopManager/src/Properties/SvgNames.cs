namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// Names of the application's vector images.
    /// </summary>
    public static partial class SvgNames
    {
        public const string ApplicationRDM = "ApplicationRDM";
    }
}
