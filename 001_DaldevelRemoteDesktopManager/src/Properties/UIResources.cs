namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// Labels and button titles of the user interface.
    /// </summary>
    public static partial class UIResources
    {
        public static string butCancel => "Cancel";
        public static string butNo => "No";
        public static string butOK => "OK";
        public static string butOpenSystemPreferences => "Open System Preferences";
        public static string butYes => "Yes";
        public static string lblMB => "MB";
        public static string lblMemoryUsageValue => "{0} {1}";
        public static string lblRunningSinceValue => "{0}";
        public static string lblZipPassword => "Archive password";
    }
}
