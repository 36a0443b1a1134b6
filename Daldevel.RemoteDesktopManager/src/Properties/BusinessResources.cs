namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// Names of the business values shown to the user.
    /// </summary>
    public static partial class BusinessResources
    {
        public static string LastPassTwoFactorAuthenticationType_Duo => "Duo";
        public static string LastPassTwoFactorAuthenticationType_LastPassAuthenticator => "LastPass Authenticator";
    }
}
