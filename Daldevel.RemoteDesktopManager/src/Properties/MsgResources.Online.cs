/*
 * Messages of the online service: connecting, the login prompt, and the reasons a login or a
 * session fails. RDMOWebApiClient uses some of them directly.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// Messages of the online drive and online backup.
    /// </summary>
    public static partial class MsgResources
    {
        public static string ConnectingToRemoteDesktopManagerOnline => "Connecting to the online service...";
        public static string InvalidOrDeletedDataSource => "The data source is invalid or has been deleted.";
        public static string InvalidUserNameOrPasswordPleaseVerifyYourCredentials => "Invalid user name or password, please verify your credentials.";
        public static string LogInToTheOnlineService => "Log in to the online service";
        public static string LogInToTheOnlineServiceFirst => "Log in to the online service first.";
        /// <summary>
        /// OnlineUserName and OnlinePassword label the two values RDMOWebApiClient.Login prompts
        /// for, under the title LogInToTheOnlineService.
        /// </summary>
        public static string OnlinePassword => "Password";
        public static string OnlineUserName => "User name";
        public static string TheBackupPasswordIsInvalid => "The backup password is invalid.";
        /// <summary>
        /// The message of the UnauthorizedAccessException that RDMOWebApiClient.Send throws when
        /// the service answers 401 Unauthorized.
        /// </summary>
        public static string TheOnlineSessionHasEnded => "The online session has ended.";
        public static string TheUserIsLocked => "The user is locked.";
        public static string TheUserIsNotApproved => "The user is not approved.";
        public static string TheUserIsNotFound => "The user is not found.";
    }
}
