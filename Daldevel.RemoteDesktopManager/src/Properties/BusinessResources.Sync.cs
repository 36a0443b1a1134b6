/*
 * Log messages of synchronization, one for each kind of change to an entry; {0} is the entry, and
 * in the moved message {1} is where it went.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class BusinessResources
    {
        public static string LogMessage_SyncAddedConnectionX => "Added: {0}";
        public static string LogMessage_SyncAddedItemIDConnectionX => "Taken over: {0}";
        public static string LogMessage_SyncDeletedConnectionX => "Deleted: {0}";
        public static string LogMessage_SyncExpiredConnectionX => "Expired: {0}";
        public static string LogMessage_SyncMovedConnectionXToY => "Moved: {0} to {1}";
        public static string LogMessage_SyncUpdatedConnectionX => "Updated: {0}";
    }
}
