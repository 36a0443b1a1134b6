/*
 * Synchronizer labels, with single words for the adding, updating and expiring steps.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class UIResources
    {
        public static string lblAdding => "Adding";
        public static string lblExpiring => "Expiring";
        public static string lblSynchronizer => "Synchronizer";
        public static string lblUpdating => "Updating";
    }
}
