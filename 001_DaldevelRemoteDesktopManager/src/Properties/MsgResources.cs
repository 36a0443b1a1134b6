namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// Messages shown to the user.
    /// </summary>
    public static partial class MsgResources
    {
        public static string GrantAccessToXInSystemPreferencesSecurityAndPrivacyPrivacyAccessibility => "Grant access to {0} in System Preferences, Security & Privacy, Privacy, Accessibility.";
        public static string XWouldLikeToControlThisComputerUsingAccessibilityFeatures => "{0} would like to control this computer using accessibility features.";
    }
}
