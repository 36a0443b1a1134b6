namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// The messages the application shows.
    /// </summary>
    public static class MsgResources
    {
        public static string YourDaldevelPasswordHubVersionIsOutdatedPleaseUseMigratorToUpgrade => "Your Daldevel Password Hub version is outdated. Please use the migrator to upgrade it.";
    }
}
