/*
 * Presents the application's settings through IOptionService by mapping each property onto the
 * static OptionManager. Most properties go to OptionManager.Options, while a few go to
 * OptionExtension, OptionEncryption or OptionSensitive. Nothing is stored here: reads and writes
 * go straight to the manager's current objects, so a setter changes the shared value at once. No
 * setter in this class calls any of the Save methods.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Managers;
using System;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class OptionService : IOptionService
    {
        /// <summary>
        /// Each read goes through OptionManager.Options at call time. If the manager swaps that
        /// object, later reads see the new one without this service being rebuilt.
        /// </summary>
        public bool AllowTabArrangement => OptionManager.Options.AllowTabArrangement;
        public bool AllowTabUndocking => OptionManager.Options.AllowTabUndocking;
        public string CerbyCLIPath => OptionManager.Options.CerbyCLIPath;

        public bool CheckForUpdateIncludeBeta => OptionManager.Options.CheckForUpdateIncludeBeta;

        /// <summary>
        /// Read-write properties like this one assign directly into the shared options object. The
        /// change is visible to every other reader of OptionManager.Options, but this setter does
        /// not call SaveOptions.
        /// </summary>
        public AutoUpdateType CheckForUpdateType
        {
            get => OptionManager.Options.CheckForUpdateType;
            set => OptionManager.Options.CheckForUpdateType = value;
        }

        public int CommandLineCodePage => OptionManager.Options.CommandLineCodePage;
        public string[] ConnectionStatusReportSelectedStatusIDs
        {
            get => OptionManager.Options.ConnectionStatusReportSelectedStatusIDs;
            set => OptionManager.Options.ConnectionStatusReportSelectedStatusIDs = value;
        }
        public ConnectionCopyParameters CopyOptionParameters
        {
            get => OptionManager.Options.CopyOptionParameters;
            set => OptionManager.Options.CopyOptionParameters = value;
        }

        public bool CopyOptionResolveVariables
        {
            get => OptionManager.Options.CopyOptionResolveVariables;
            set => OptionManager.Options.CopyOptionResolveVariables = value;
        }

        public FtpApplication DefaultFtpApplication => OptionManager.Options.DefaultFtpApplication;

        public WebBrowserApplication DefaultLogMeInApplication => OptionManager.Options.DefaultLogMeInApplication;
        public bool DefaultOpenEmbedded => OptionManager.Options.DefaultOpenEmbedded;
        public VNCType DefaultVNCApplication => OptionManager.Options.DefaultVNCApplication;

        public VNCSelectDisplayMode DefaultVNCSelectDisplayMode => OptionManager.Options.DefaultVNCSelectDisplayMode;

        public WebBrowserApplication DefaultWebBrowserApplication => OptionManager.Options.DefaultWebBrowserApplication;
        public bool DisableAppleScript => OptionManager.Options.DisableAppleScript;

        public bool DisableExecuteTypingMacroBalloon => OptionManager.Options.DisableExecuteTypingMacroBalloon;

        public bool DisableFooterMac => OptionManager.Options.DisableFooterMac;

        public bool DisableMultiThreadLoading
        {
            get => OptionManager.Options.DisableMultiThreadLoading;
            set => OptionManager.Options.DisableMultiThreadLoading = value;
        }

        public bool DisableRibbonMac => OptionManager.Options.DisableRibbonMac;

        public DuoCapability DuoAutoCapability
        {
            get => OptionManager.Options.DuoAutoCapability;
            set => OptionManager.Options.DuoAutoCapability = value;
        }

        public FreeRDPCodecLevel FreeRDPCodecLevel => OptionManager.Options.FreeRDPCodecLevel;

        public FreeRDPGatewayTransport FreeRDPGatewayTransport => OptionManager.Options.FreeRDPGatewayTransport;

        public string GoogleAuthenticatorAccountNameOverride => OptionManager.Options.GoogleAuthenticatorAccountNameOverride;

        /// <summary>
        /// Unlike its neighbours, this property reads from OptionExtension rather than from
        /// Options.
        /// </summary>
        public string HttpBrowserLinkerApplicationKey => OptionManager.OptionExtension.HttpBrowserLinkerApplicationKey;

        public int KeePassDelay => OptionManager.Options.KeePassDelay;

        public int LogMeInProcessTime => OptionManager.Options.LogMeInProcessTime;

        public int MRUPasswordPatternMaxItem => OptionManager.Options.MRUPasswordPatternMaxItem;
        /// <summary>
        /// NotificationExpiringDays and the warranty count are read-only through this service,
        /// while the passport and software-renewal day counts below can also be set.
        /// </summary>
        public int NotificationExpiringDays => OptionManager.Options.NotificationExpiringDays;

        public int NotificationExpiringPassportDays
        {
            get => OptionManager.Options.NotificationExpiringPassportDays;
            set => OptionManager.Options.NotificationExpiringPassportDays = value;
        }

        public int NotificationExpiringSoftwareRenewalDays
        {
            get => OptionManager.Options.NotificationExpiringSoftwareRenewalDays;
            set => OptionManager.Options.NotificationExpiringSoftwareRenewalDays = value;
        }

        public int NotificationExpiringWarrantyDays => OptionManager.Options.NotificationExpiringWarrantyDays;

        public OfflineSecurity OfflineSecurity => OptionManager.Options.OfflineSecurity;
        /// <summary>
        /// These four expose the option containers themselves, so callers can read or change
        /// members that have no dedicated property here. Options is typed as the IOption interface.
        /// </summary>
        public OptionEncryption OptionEncryption => OptionManager.OptionEncryption;
        public OptionExtension OptionExtension => OptionManager.OptionExtension;
        public IOption Options => OptionManager.Options;
        public OptionSensitive OptionSensitive => OptionManager.OptionSensitive;
        /// <summary>
        /// This flag lives on the manager, not on the options object, and callers can set it as
        /// well as read it.
        /// </summary>
        public bool OptionsLoaded
        {
            get => OptionManager.OptionsLoaded;
            set => OptionManager.OptionsLoaded = value;
        }

        public PasswordConfiguration PasswordGenerator
        {
            get => OptionManager.Options.PasswordGenerator;
            set => OptionManager.Options.PasswordGenerator = value;
        }
        public PingConnectionMethod PingConnectionMethod
        {
            get => OptionManager.Options.PingConnectionMethod;
            set => OptionManager.Options.PingConnectionMethod = value;
        }

        public int PingTimeout
        {
            get => OptionManager.Options.PingTimeout;
            set => OptionManager.Options.PingTimeout = value;
        }

        public string RDPApplicationPathOverride => OptionManager.Options.RDPApplicationPathOverride;

        /// <summary>
        /// Maps to SelectHostByOptionMac on OptionExtension, so the name here differs from the
        /// stored member. Both get and set use that same extension member.
        /// </summary>
        public HostValue SelectHostByOption
        {
            get => OptionManager.OptionExtension.SelectHostByOptionMac;
            set => OptionManager.OptionExtension.SelectHostByOptionMac = value;
        }

        public string ServiceName => "OptionService";

        public int ServicesSearchTimeout => OptionManager.Options.ServicesSearchTimeout;

        public bool ShowTabsOnUndockedWindows => OptionManager.Options.ShowTabsOnUndockedWindows;

        /// <summary>
        /// Theme is the service-side name for Options.CommonUITheme. Both accessors read and write
        /// that member directly.
        /// </summary>
        public CommonUITheme Theme
        {
            get => OptionManager.Options.CommonUITheme;
            set => OptionManager.Options.CommonUITheme = value;
        }

        public void AddBeforeSaveAllOptionExtension(EventHandler beforeSaveAllOptionExtension)
        {
        }

        public void BackupCurrentOptionFileName()
        {
            OptionManager.BackupCurrentOptionFileName();
        }

        public bool CheckDefaultFileForUseNewConfigurationValue()
        {
            return OptionManager.CheckDefaultFileForUseNewConfigurationValue();
        }

        public void ClearLocalLicenseToken()
        {
            OptionManager.ClearLocalLicenseToken();
        }

        /// <summary>
        /// Passes the comparison to the options object itself, so the rules for which debug levels
        /// match are decided there.
        /// </summary>
        public bool IsDebugLevel(DebugLevel level)
        {
            return OptionManager.Options.IsDebugLevel(level);
        }

        public void LoadDefaultOption(BaseConnectionDataSource[] existingDataSources = null)
        {
        }

        /// <summary>
        /// Because every property reads OptionManager at call time, values read after this call
        /// reflect whatever the manager loaded, with no refresh needed in this class.
        /// </summary>
        public void LoadOptions()
        {
            OptionManager.LoadOptions();
        }

        /// <summary>
        /// SaveOptionExtension, SaveOptionsEncryption and SaveOptionsSensitive each go to a
        /// separate manager method, matching the separate OptionExtension, OptionEncryption and
        /// OptionSensitive containers exposed above.
        /// </summary>
        public void SaveOptionExtension()
        {
            OptionManager.SaveOptionExtension();
        }

        /// <summary>
        /// forceSave defaults to false and is passed to the manager unchanged.
        /// </summary>
        public void SaveOptions(bool forceSave = false)
        {
            OptionManager.SaveOptions(forceSave);
        }

        public void SaveOptionsEncryption()
        {
            OptionManager.SaveOptionsEncryption();
        }

        public void SaveOptionsSensitive()
        {
            OptionManager.SaveOptionsSensitive();
        }

        public void SetDataSourceToDefault(Guid datasourceID)
        {
            OptionManager.SetDataSourceToDefault(datasourceID);
        }
    }
}
