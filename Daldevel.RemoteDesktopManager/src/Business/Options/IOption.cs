/*
 * A mostly read-only view of the main options: most members are get-only, while a few, such as
 * CheckForUpdateType, CommonUITheme, the copy settings, DuoAutoCapability, PasswordGenerator and
 * the ping settings, also have a setter so callers can write values back. Many values use this
 * program's enums, such as FtpApplication, FreeRDPCodecLevel, FreeRDPGatewayTransport and
 * OfflineSecurity, which select the external program, codec, gateway transport and offline
 * protection.
 */
namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The main options as the services read them.
    /// </summary>
    public interface IOption
    {
        bool AllowTabArrangement { get; }

        bool AllowTabUndocking { get; }

        string CerbyCLIPath { get; }

        bool CheckForUpdateIncludeBeta { get; }

        AutoUpdateType CheckForUpdateType { get; set; }

        int CommandLineCodePage { get; }

        CommonUITheme CommonUITheme { get; set; }

        /// <summary>
        /// Because this is an array, it may be null or empty, so readers should handle both.
        /// </summary>
        string[] ConnectionStatusReportSelectedStatusIDs { get; set; }

        ConnectionCopyParameters CopyOptionParameters { get; set; }

        bool CopyOptionResolveVariables { get; set; }

        DataSourceLocation DataSourceLocation { get; }

        FtpApplication DefaultFtpApplication { get; }

        WebBrowserApplication DefaultLogMeInApplication { get; }

        bool DefaultOpenEmbedded { get; }

        VNCType DefaultVNCApplication { get; }

        VNCSelectDisplayMode DefaultVNCSelectDisplayMode { get; }

        WebBrowserApplication DefaultWebBrowserApplication { get; }

        bool DisableAppleScript { get; }

        bool DisableExecuteTypingMacroBalloon { get; }

        bool DisableFooterMac { get; }

        /// <summary>
        /// Settable, unlike most members here, so a caller can turn multi-threaded loading off at
        /// run time.
        /// </summary>
        bool DisableMultiThreadLoading { get; set; }

        bool DisableRibbonMac { get; }

        DuoCapability DuoAutoCapability { get; set; }

        FreeRDPCodecLevel FreeRDPCodecLevel { get; }

        FreeRDPGatewayTransport FreeRDPGatewayTransport { get; }

        string GoogleAuthenticatorAccountNameOverride { get; }

        int KeePassDelay { get; }

        int LogMeInProcessTime { get; }

        int MRUPasswordPatternMaxItem { get; }

        int NotificationExpiringDays { get; }

        int NotificationExpiringPassportDays { get; set; }

        int NotificationExpiringSoftwareRenewalDays { get; set; }

        int NotificationExpiringWarrantyDays { get; }

        OfflineSecurity OfflineSecurity { get; }

        PasswordConfiguration PasswordGenerator { get; set; }

        PingConnectionMethod PingConnectionMethod { get; set; }

        int PingTimeout { get; set; }

        string RDPApplicationPathOverride { get; }

        int ServicesSearchTimeout { get; }

        bool ShowTabsOnUndockedWindows { get; }

        /// <summary>
        /// Returns whether the given DebugLevel is enabled; how levels compare is left to the
        /// implementing class.
        /// </summary>
        bool IsDebugLevel(DebugLevel level);
    }
}
