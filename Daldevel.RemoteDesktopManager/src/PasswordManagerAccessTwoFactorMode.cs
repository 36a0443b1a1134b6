namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The second factor a password manager asks for.
    /// </summary>
    public enum PasswordManagerAccessTwoFactorMode
    {
        LastPass,
        Duo,
        Email,
        GoogleAuthenticator,
        MicrosoftAuthenticator,
        YubiKey
    }
}
