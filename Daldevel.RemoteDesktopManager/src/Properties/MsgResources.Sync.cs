/*
 * Progress text, confirmations and refusals for synchronizing, moving, deleting and saving
 * entries, and for closing a VPN.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class MsgResources
    {
        /// <summary>
        /// A composite format string whose {0} slot names the VPN the question is about.
        /// </summary>
        public static string ConfirmCloseVPN => "Do you want to close the VPN {0}?";
        public static string Deleting => "Deleting...";
        public static string Moving => "Moving...";
        public static string NoNewComputerFound => "No new computer found.";
        public static string NoNewCredentialsFound => "No new credentials found.";
        public static string Saving => "Saving...";
        public static string SynchronizationCanOnlyBeStartedByAnAdministrator => "The synchronization can only be started by an administrator.";
        /// <summary>
        /// Tells the user where execution can be turned back on, not only that it is off.
        /// </summary>
        public static string SynchronizerExecutionIsDisabledYouCanEnableItInTheBackgroundServicesSettings => "Synchronizer execution is disabled. You can enable it in the background services settings.";
        public static string Synchronizing => "Synchronizing...";
        public static string TheAccessRequestIsPending => "The access request is pending.";
        public static string ThisEntryIsExpired => "This entry is expired.";
        public static string UnableToExecuteAction => "Unable to execute the action.";
    }
}
