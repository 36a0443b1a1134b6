/*
 * Texts of buttons (the but prefix) and labels (the lbl prefix), kept as read-only properties of a
 * static partial class. The labels whose names end in Value are composite format strings, filled
 * in with string.Format.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// Labels and button titles of the user interface.
    /// </summary>
    public static partial class UIResources
    {
        public static string butAddDataSource => "Add a data source";
        /// <summary>
        /// With butChangePassword and butIgnore, this gives one title for each
        /// PasswordPwnedValidationResult value: AlwaysIgnore, Change and Ignore.
        /// </summary>
        public static string butAlwaysIgnore => "Always ignore";
        public static string butCancel => "Cancel";
        public static string butChangePassword => "Change the password";
        public static string butContinue => "Continue";
        public static string butEdit => "Edit";
        public static string butIgnore => "Ignore";
        public static string butNo => "No";
        public static string butOK => "OK";
        public static string butOpenSystemPreferences => "Open System Preferences";
        public static string butRenew => "Renew";
        public static string butSendToSupport => "Send to support";
        /// <summary>
        /// With butTrustOnce below, these are the two answers: trust the certificate from now on,
        /// or only this time.
        /// </summary>
        public static string butTrustAlways => "Trust always";
        public static string butTrustOnce => "Trust this time";
        public static string butYes => "Yes";
        public static string lblCheckIn => "Check in";
        public static string lblCheckOut => "Check out";
        public static string lblDocumentation => "Documentation";
        public static string lblEmail => "Email";
        public static string lblLicenses => "Licenses";
        public static string lblMB => "MB";
        /// <summary>
        /// Number, then unit: string.Format(lblMemoryUsageValue, 512, lblMB) gives "512 MB".
        /// </summary>
        public static string lblMemoryUsageValue => "{0} {1}";
        public static string lblMultifactorAuthentication => "Multifactor authentication";
        public static string lblMyPersonalCredentials => "My personal credentials";
        public static string lblMyPrivilegedAccount => "My privileged account";
        public static string lblName => "Name";
        public static string lblNetworkScan => "Network scan";
        /// <summary>
        /// The parentheses are part of the text itself.
        /// </summary>
        public static string lblOffline => "(offline)";
        public static string lblOnlineAccount => "Online account";
        public static string lblReason => "Reason";
        public static string lblRepositories => "Repositories";
        /// <summary>
        /// A bare {0}, so the result is only the argument's own text.
        /// </summary>
        public static string lblRunningSinceValue => "{0}";
        public static string lblUserName => "User name";
        public static string lblZipPassword => "Archive password";
    }
}
