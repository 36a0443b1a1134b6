/*
 * Declares the options service. It exposes the options as typed properties: default applications
 * to launch, user-interface switches, timeouts and delays, notification lead times, and password
 * and ping settings. It also declares the methods that load, default, back up and save these
 * options. Encryption, sensitive values and the extension each have their own property and their
 * own save method beside SaveOptions.
 */
using System;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Options;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// Reads, changes and saves the application's options.
    /// </summary>
    public interface IOptionService
    {
        /// <summary>
        /// Most properties here have only a getter; the ones with a setter, such as
        /// CheckForUpdateType, PingTimeout and Theme, are the only options a caller can assign
        /// through this interface.
        /// </summary>
        bool AllowTabArrangement { get; }
        bool AllowTabUndocking { get; }
        string CerbyCLIPath { get; }
        bool CheckForUpdateIncludeBeta { get; }
        AutoUpdateType CheckForUpdateType { get; set; }
        int CommandLineCodePage { get; }
        string[] ConnectionStatusReportSelectedStatusIDs { get; set; }
        ConnectionCopyParameters CopyOptionParameters { get; set; }
        bool CopyOptionResolveVariables { get; set; }
        FtpApplication DefaultFtpApplication { get; }
        WebBrowserApplication DefaultLogMeInApplication { get; }
        bool DefaultOpenEmbedded { get; }
        VNCType DefaultVNCApplication { get; }
        VNCSelectDisplayMode DefaultVNCSelectDisplayMode { get; }
        WebBrowserApplication DefaultWebBrowserApplication { get; }
        bool DisableAppleScript { get; }
        bool DisableExecuteTypingMacroBalloon { get; }
        bool DisableFooterMac { get; }
        bool DisableMultiThreadLoading { get; set; }
        bool DisableRibbonMac { get; }
        DuoCapability DuoAutoCapability { get; set; }
        FreeRDPCodecLevel FreeRDPCodecLevel { get; }
        FreeRDPGatewayTransport FreeRDPGatewayTransport { get; }
        string GoogleAuthenticatorAccountNameOverride { get; }
        string HttpBrowserLinkerApplicationKey { get; }
        int KeePassDelay { get; }
        int LogMeInProcessTime { get; }
        int MRUPasswordPatternMaxItem { get; }
        /// <summary>
        /// Of the four NotificationExpiring counts, only the passport and software renewal ones
        /// have a setter.
        /// </summary>
        int NotificationExpiringDays { get; }
        int NotificationExpiringPassportDays { get; set; }
        int NotificationExpiringSoftwareRenewalDays { get; set; }
        int NotificationExpiringWarrantyDays { get; }
        OfflineSecurity OfflineSecurity { get; }
        OptionEncryption OptionEncryption { get; }
        OptionExtension OptionExtension { get; }
        IOption Options { get; }
        OptionSensitive OptionSensitive { get; }
        bool OptionsLoaded { get; set; }
        PasswordConfiguration PasswordGenerator { get; set; }
        PingConnectionMethod PingConnectionMethod { get; set; }
        int PingTimeout { get; set; }
        string RDPApplicationPathOverride { get; }
        HostValue SelectHostByOption { get; set; }
        string ServiceName { get; }
        int ServicesSearchTimeout { get; }
        bool ShowTabsOnUndockedWindows { get; }
        CommonUITheme Theme { get; set; }

        /// <summary>
        /// Takes a handler instead of exposing an event, so registering for the save of all option
        /// extensions goes through this method.
        /// </summary>
        void AddBeforeSaveAllOptionExtension(EventHandler beforeSaveAllOptionExtension);
        /// <summary>
        /// Takes and returns nothing, so what it backs up is decided by the service's own state.
        /// </summary>
        void BackupCurrentOptionFileName();
        bool CheckDefaultFileForUseNewConfigurationValue();
        void ClearLocalLicenseToken();
        bool IsDebugLevel(DebugLevel level);
        void LoadDefaultOption(BaseConnectionDataSource[] existingDataSources = null);
        /// <summary>
        /// LoadOptions and LoadDefaultOption are separate entries; LoadDefaultOption can be handed
        /// the data sources that already exist, or null, its default.
        /// </summary>
        void LoadOptions();
        void SaveOptionExtension();
        void SaveOptions(bool forceSave = false);
        void SaveOptionsEncryption();
        void SaveOptionsSensitive();
        void SetDataSourceToDefault(Guid datasourceID);
    }
}
