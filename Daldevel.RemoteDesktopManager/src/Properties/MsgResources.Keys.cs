/*
 * Messages about a wrong application password and about failures when adding a private key to the
 * key agent.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class MsgResources
    {
        public static string TheEnteredPasswordIsInvalid => "The entered password is invalid.";
        public static string ThePrivateKeyFormatIsNotSupportedByTheKeyAgent => "The private key format is not supported by the key agent.";
        public static string ThePrivateKeyIsAlreadyAddedToTheKeyAgent => "The private key is already added to the key agent.";
        /// <summary>
        /// Gives no cause itself and sends the user to the log for it, so the cause has to be
        /// written there.
        /// </summary>
        public static string UnableToAddThePrivateKeyPleaseCheckTheLogs => "Unable to add the private key. Please check the logs.";
        public static string UnableToConnectToTheKeyAgent => "Unable to connect to the key agent.";
        public static string UnableToStartTheKeyAgent => "Unable to start the key agent.";
    }
}
