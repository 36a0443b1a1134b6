/*
 * Holds the text for each quick-connect error code, plus Unknown for codes QuickConnectManager
 * doesn't recognize; being const, these strings are compiled into the code that uses them.
 */
namespace Daldevel.RemoteDesktopManager.StringModules
{
    /// <summary>
    /// The messages of the quick connect's error codes.
    /// </summary>
    public static class QuickConnectMessages
    {
        public const string HostEmpty = "Enter the host to connect to.";
        public const string HostInvalid = "The host name or address is not valid.";
        public const string OpenFailed = "The session could not be opened.";
        public const string PortInvalid = "The port must be a number from 1 to 65535.";
        public const string TypeNotSupported = "This type of session can't be opened by a quick connect.";
        public const string Unknown = "The quick connect failed.";
    }
}
