/*
 * Holds the application's main settings as serializable properties, many with a DefaultValue that
 * the constructor applies. The application password lives in a static field, so every Option
 * instance shares it. ApplicationPasswordEncrypt and EncryptionInfo read and write
 * OptionManager.OptionEncryption instead of this object, so that group has to be set before either
 * property is used. Data sources travel through EncryptedDataSources: assigning it decrypts each
 * string into a private list, reading it encrypts that list again, and DataSources exposes a
 * cached array of the same list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Xml.Serialization;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The application's main options, saved by OptionManager.SaveOptions. A new instance holds
    /// the values that the DefaultValue attributes give.
    /// </summary>
    public partial class Option
    {
        /// <summary>
        /// The password Key() hands to both the encryption in the EncryptedDataSources getter and
        /// the decryption in its setter. If it changes, strings saved under the old value no longer
        /// decrypt with the new one, and when that failure is a DaldevelCryptoException they are
        /// kept as raw strings.
        /// </summary>
        private const string OptionKey = "Daldevel.RemoteDesktopManager.Option";

        /// <summary>
        /// Static, so a fresh Option built when the options are read again still sees the password
        /// entered earlier; the instance property only forwards to this field.
        /// </summary>
        private static SecureString applicationPassword;

        private readonly List<string> lucidRefreshTokens = new List<string>();

        /// <summary>
        /// The decrypted data sources, in the order of the strings they came from. Only the
        /// EncryptedDataSources setter fills it, and it stays empty when the input is null or any
        /// string fails to decrypt.
        /// </summary>
        private readonly List<BaseConnectionDataSource> dataSourceList = new List<BaseConnectionDataSource>();

        /// <summary>
        /// Cache behind DataSources, built on first read. The EncryptedDataSources setter resets it
        /// to null so that the next read rebuilds it from the new list.
        /// </summary>
        private BaseConnectionDataSource[] dataSourceArray;

        private bool excludeDataSources;

        public Option()
        {
            // Field initializers such as PasswordGenerator run before this body, so when
            // SetDefaultValues runs they already hold their values.
            SerializationManager.SetDefaultValues(this);
        }

        [DefaultValue(true)]
        public bool AllowTabArrangement { get; set; }

        [DefaultValue(true)]
        public bool AllowTabUndocking { get; set; }

        /// <summary>
        /// The entered application password; null until it is entered. Never saved, and kept when
        /// the options are read again, so that their protected values open.
        /// </summary>
        [XmlIgnore]
        public SecureString ApplicationPassword
        {
            get => applicationPassword;
            set => applicationPassword = value;
        }

        /// <summary>
        /// Kept in the encryption group, which is loaded before these options.
        /// </summary>
        [XmlIgnore]
        public bool ApplicationPasswordEncrypt
        {
            // XmlIgnore keeps this value out of this group's serialized form, so it is stored only
            // once, in the encryption group it forwards to.
            get => OptionManager.OptionEncryption.ApplicationPasswordEncrypt;
            set => OptionManager.OptionEncryption.ApplicationPasswordEncrypt = value;
        }

        [DefaultValue("")]
        public string CerbyCLIPath { get; set; }

        [DefaultValue(false)]
        public bool CheckForUpdateIncludeBeta { get; set; }

        [DefaultValue(AutoUpdateType.Notify)]
        public AutoUpdateType CheckForUpdateType { get; set; }

        /// <summary>
        /// 65001 is the Windows code page number for UTF-8.
        /// </summary>
        [DefaultValue(65001)]
        public int CommandLineCodePage { get; set; }

        [DefaultValue(CommonUITheme.System)]
        public CommonUITheme CommonUITheme { get; set; }

        public string[] ConnectionStatusReportSelectedStatusIDs { get; set; }

        [DefaultValue(ConnectionCopyParameters.None)]
        public ConnectionCopyParameters CopyOptionParameters { get; set; }

        [DefaultValue(true)]
        public bool CopyOptionResolveVariables { get; set; }

        [DefaultValue(DataSourceLocation.Local)]
        public DataSourceLocation DataSourceLocation { get; set; }

        [DefaultValue(DebugLevel.None)]
        public DebugLevel DebugLevel { get; set; }

        public Guid DefaultDataSourceID { get; set; }

        [DefaultValue(FtpApplication.Embedded)]
        public FtpApplication DefaultFtpApplication { get; set; }

        [DefaultValue(WebBrowserApplication.Default)]
        public WebBrowserApplication DefaultLogMeInApplication { get; set; }

        [DefaultValue(true)]
        public bool DefaultOpenEmbedded { get; set; }

        [DefaultValue(DefaultEntryAction.Embedded)]
        public DefaultEntryAction DefaultSessionAction { get; set; }

        [DefaultValue(VNCType.Embedded)]
        public VNCType DefaultVNCApplication { get; set; }

        [DefaultValue(VNCSelectDisplayMode.All)]
        public VNCSelectDisplayMode DefaultVNCSelectDisplayMode { get; set; }

        [DefaultValue(DefaultEntryAction.Execute)]
        public DefaultEntryAction DefaultVPNAction { get; set; }

        [DefaultValue(WebBrowserApplication.Default)]
        public WebBrowserApplication DefaultWebBrowserApplication { get; set; }

        [DefaultValue(WebBrowserExtensionMode.InternalBrowser)]
        public WebBrowserExtensionMode DefaultWebBrowserExtensionMode { get; set; }

        [DefaultValue(false)]
        public bool DisableAppleScript { get; set; }

        [DefaultValue(false)]
        public bool DisableExecuteTypingMacroBalloon { get; set; }

        [DefaultValue(false)]
        public bool DisableFooterMac { get; set; }

        [DefaultValue(false)]
        public bool DisableMultiThreadLoading { get; set; }

        [DefaultValue(false)]
        public bool DisableRibbonMac { get; set; }

        [DefaultValue(DuoCapability.Push)]
        public DuoCapability DuoAutoCapability { get; set; }

        /// <summary>
        /// The data sources, each serialized and encrypted with Key(). A value that can't be
        /// decrypted is kept in EncryptedDataSourcesPlain and written back unchanged.
        /// </summary>
        public string[] EncryptedDataSources
        {
            // With an empty list the saved form is the raw input instead. For example, if the
            // setter gets three strings and the third fails, the two that decrypted are discarded
            // as well, and all three strings come back here unchanged.
            get
            {
                if (this.dataSourceList.Count == 0)
                {
                    return this.EncryptedDataSourcesPlain;
                }

                // Each source is serialized to a string and then encrypted. The key and the 10000
                // argument must match the setter's decrypt call, or values written here cannot be
                // read back.
                return this.dataSourceList.Select(d => Managed.EncryptWithPasswordAsBase64String(SerializationManager.SaveObjectToString(d), Key(), 10000)).ToArray();
            }
            set
            {
                // Clearing the list and the cache first makes each assignment replace the earlier
                // data sources instead of adding to them, and stops DataSources from returning a
                // stale array.
                this.dataSourceList.Clear();
                this.dataSourceArray = null;
                // Stored before decryption is attempted, so that on failure the raw strings are
                // still there for the getter to write back.
                this.EncryptedDataSourcesPlain = value;
                // On null, the list stays empty and the plain copy stays null, so the getter also
                // returns null.
                if (value == null)
                {
                    return;
                }

                try
                {
                    foreach (string encrypted in value)
                    {
                        this.dataSourceList.Add(SerializationManager.LoadObjectFromString<BaseConnectionDataSource>(Managed.DecryptWithPasswordAsUtf8String(encrypted, Key(), 10000)));
                    }

                    // Reached only when every string decrypted. Once the plain copy is dropped,
                    // the getter rebuilds the saved form from the list. An empty array ends here
                    // as well, so the getter then returns null instead of an empty array.
                    this.EncryptedDataSourcesPlain = null;
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                    // Drops the sources decrypted before the failing string, so the list is empty
                    // and the getter falls back to the plain copy.
                    this.dataSourceList.Clear();
                }
            }
        }

        /// <summary>
        /// XmlIgnore means this property is never serialized under its own name; its content
        /// reaches the saved file only through the EncryptedDataSources getter.
        /// </summary>
        [XmlIgnore]
        public string[] EncryptedDataSourcesPlain { get; set; }

        /// <summary>
        /// The ??= operator builds the array from the list only when the cache is null; each later
        /// read returns that same array until the setter resets it.
        /// </summary>
        [XmlIgnore]
        public BaseConnectionDataSource[] DataSources => this.dataSourceArray ??= this.dataSourceList.ToArray();

        /// <summary>
        /// Kept in the encryption group, which is loaded before these options.
        /// </summary>
        [XmlIgnore]
        public string EncryptionInfo
        {
            get => OptionManager.OptionEncryption.EncryptionInfo;
            set => OptionManager.OptionEncryption.EncryptionInfo = value;
        }

        [DefaultValue(FreeRDPCodecLevel.Default)]
        public FreeRDPCodecLevel FreeRDPCodecLevel { get; set; }

        [DefaultValue(FreeRDPGatewayTransport.Auto)]
        public FreeRDPGatewayTransport FreeRDPGatewayTransport { get; set; }

        [DefaultValue("")]
        public string GoogleAuthenticatorAccountNameOverride { get; set; }

        [DefaultValue(false)]
        public bool KeepDaldevelAccountLoggedIn { get; set; }

        [DefaultValue(500)]
        public int KeePassDelay { get; set; }

        /// <summary>
        /// LastPass logins present this computer as a desktop (else a mobile) client.
        /// </summary>
        [DefaultValue(true)]
        public bool LastPassIsDesktopMode { get; set; }

        [DefaultValue(LastPassTwoFactorAuthenticationTrustMode.NoTrust)]
        public LastPassTwoFactorAuthenticationTrustMode LastPassTwoFactorTrustMode { get; set; }

        [DefaultValue(3000)]
        public int LogMeInProcessTime { get; set; }

        [DefaultValue(10)]
        public int MRUPasswordPatternMaxItem { get; set; }

        [DefaultValue(30)]
        public int NotificationExpiringDays { get; set; }

        [DefaultValue(30)]
        public int NotificationExpiringPassportDays { get; set; }

        [DefaultValue(30)]
        public int NotificationExpiringSoftwareRenewalDays { get; set; }

        [DefaultValue(30)]
        public int NotificationExpiringWarrantyDays { get; set; }

        [DefaultValue("")]
        public string OfflineSafePassword { get; set; }

        public PasswordConfiguration PasswordGenerator { get; set; } = new PasswordConfiguration();

        [DefaultValue(PingConnectionMethod.Ping)]
        public PingConnectionMethod PingConnectionMethod { get; set; }

        [DefaultValue(1000)]
        public int PingTimeout { get; set; }

        [DefaultValue("")]
        public string RDPApplicationPathOverride { get; set; }

        [DefaultValue(5000)]
        public int ServicesSearchTimeout { get; set; }

        [DefaultValue(true)]
        public bool ShowTabsOnUndockedWindows { get; set; }

        /// <summary>
        /// XmlIgnore keeps this and the other two-factor values out of this group's serialized
        /// form.
        /// </summary>
        [XmlIgnore]
        public string TwoFactorDuo { get; set; }

        [XmlIgnore]
        public string TwoFactorGoogleAuthenticator { get; set; }

        [XmlIgnore]
        public string TwoFactorYubiKey { get; set; }

        /// <summary>
        /// Read from the default option file: when set there, the application starts from that
        /// file's configuration.
        /// </summary>
        [DefaultValue(false)]
        public bool UseNewConfiguration { get; set; }

        /// <summary>
        /// DebugLevel is tested as a set of flags: every bit of level must be present. For example,
        /// if DebugLevel holds flags A and B, asking for A returns true, while asking for A
        /// together with a flag that isn't set returns false. None is excluded explicitly, so it
        /// always returns false.
        /// </summary>
        public bool IsDebugLevel(DebugLevel level)
        {
            return level != DebugLevel.None && (this.DebugLevel & level) == level;
        }

        /// <summary>
        /// The same key for both directions, which keeps encryption in the getter and decryption in
        /// the setter in step.
        /// </summary>
        private static string Key()
        {
            return OptionKey;
        }
    }
}
