/*
 * Texts shown to the user in dialogs and prompts, kept as read-only properties of a static partial
 * class. A property holding {0} or {1} is a composite format string. string.Format throws
 * FormatException when an index goes past the arguments passed, so the slots must stay in step
 * with what callers pass.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// Messages shown to the user.
    /// </summary>
    public static partial class MsgResources
    {
        public static string AccessDenied => "Access denied.";
        /// <summary>
        /// {0} takes the means of approving the sign-in; typing a passcode is offered as the other
        /// way.
        /// </summary>
        public static string ApproveTheSignInWithXOrTypeAPasscode => "Approve the sign-in with {0}, or type a passcode.";
        /// <summary>
        /// Together with EnterTheNewApplicationPassword it asks for the new password twice;
        /// ThePasswordsDoNotMatch is the text for two entries that differ.
        /// </summary>
        public static string ConfirmTheNewApplicationPassword => "Confirm the new application password.";
        public static string DiagnosticOfX => "Diagnostic of {0}";
        public static string DoYouWantToContinue => "Do you want to continue?";
        public static string EnterTheApplicationPassword => "Enter the application password.";
        public static string EnterTheNewApplicationPassword => "Enter the new application password.";
        public static string EnterThePassphraseOfThePrivateKey => "Enter the passphrase of the private key.";
        /// <summary>
        /// {0} is what the password belongs to; in EnterTheXCode below, {0} names the kind of code
        /// instead.
        /// </summary>
        public static string EnterThePasswordOfX => "Enter the password of {0}.";
        public static string EnterTheXCode => "Enter the {0} code.";
        public static string GoOffline => "Do you want to go offline?";
        /// <summary>
        /// Spells out the full settings path so the user can find where to grant {0} access.
        /// XWouldLikeToControlThisComputerUsingAccessibilityFeatures and butOpenSystemPreferences
        /// in UIResources belong with it.
        /// </summary>
        public static string GrantAccessToXInSystemPreferencesSecurityAndPrivacyPrivacyAccessibility => "Grant access to {0} in System Preferences, Security & Privacy, Privacy, Accessibility.";
        public static string NameTheDataSource => "Name the data source.";
        public static string NoProblemFound => "No problem found.";
        /// <summary>
        /// Says where the entries are kept by default before the user adds another data source, the
        /// choice butAddDataSource offers.
        /// </summary>
        public static string OnboardingSetUpDataSource => "The entries are kept in the default data source, a file in your config folder. You can add another data source now or later.";
        public static string RequestTemporaryAccessToX => "Request temporary access to {0}";
        public static string SelectACredentialEntry => "Select a credential entry.";
        public static string SelectALastPassAccount => "Select a LastPass account.";
        public static string SelectAOnePasswordItem => "Select a 1Password item.";
        public static string SelectAnEntry => "Select an entry.";
        public static string SelectTheDuoDeviceAndFactor => "Select the Duo device and factor.";
        public static string SelectTheHubToConnectTo => "Select the hub to connect to.";
        public static string SelectTheKindOfDataSource => "Select the kind of data source.";
        /// <summary>
        /// Two slots: {0} names what is backed up and {1} the place where the backups are kept.
        /// </summary>
        public static string TheBackupsOfXAreKeptInY => "The backups of {0} are kept in {1}.";
        /// <summary>
        /// UIResources gives butTrustOnce and butTrustAlways as titles for the answers to this
        /// text.
        /// </summary>
        public static string TheCertificateOfXIsNotTrusted => "The certificate of {0} is not trusted.";
        public static string TheIDXIsUsedMoreThanOnce => "The ID {0} is used more than once.";
        public static string TheNameXIsAlreadyUsed => "The name {0} is already used.";
        public static string ThePMProTokenXIsNotKeptOnThisComputer => "The PM Pro token {0} is not kept on this computer.";
        public static string TheParentOfXIsMissing => "The parent of {0} is missing.";
        public static string ThePasswordsDoNotMatch => "The passwords do not match.";
        /// <summary>
        /// A yes-or-no question: the password breaks a rule of the data source, and the user may
        /// keep it anyway.
        /// </summary>
        public static string ThisPasswordIsForbiddenKeepIt => "This password is forbidden by the data source. Keep it anyway?";
        /// <summary>
        /// UIResources has butChangePassword, butIgnore and butAlwaysIgnore, matching the three
        /// PasswordPwnedValidationResult values that answer this warning.
        /// </summary>
        public static string ThisPasswordWasFoundInABreach => "This password was found in a data breach.";
        public static string UnableToConnectToLastPassPleaseMakeSureYourInformationIsValid => "Unable to connect to LastPass. Please make sure your information is valid.";
        public static string UnableToConnectToOnePasswordPleaseMakeSureYourInformationIsValid => "Unable to connect to 1Password. Please make sure your information is valid.";
        public static string UnableToConnectToX => "Unable to connect to {0}.";
        public static string UnableToExecuteX => "Unable to execute {0}.";
        public static string UnableToLoadLastPassEntryHasItBeenDeleted => "Unable to load the LastPass entry. Has it been deleted?";
        public static string UnableToOpenTheOnePasswordVaultX => "Unable to open the 1Password vault {0}.";
        public static string WaitingForTheProxyAuthentication => "Waiting for the proxy authentication";
        public static string WelcomeToX => "Welcome to {0}";
        public static string XImportIsNotAvailableOnThisComputer => "The {0} import is not available on this computer.";
        public static string XIsNotSupportedByThisDataSource => "{0} is not supported by this data source.";
        /// <summary>
        /// {0} comes before the words about the access request, as a title;
        /// RequestTemporaryAccessToX puts it after them.
        /// </summary>
        public static string XTheAccessRequest => "{0}: the access request";
        public static string XWouldLikeToControlThisComputerUsingAccessibilityFeatures => "{0} would like to control this computer using accessibility features.";
        public static string YourDaldevelPasswordHubVersionIsOutdatedPleaseUseMigratorToUpgrade => "Your Daldevel Password Hub version is outdated. Please use the migrator to upgrade it.";
        public static string YourSubscriptionHasExpired => "Your subscription has expired.";
    }
}
