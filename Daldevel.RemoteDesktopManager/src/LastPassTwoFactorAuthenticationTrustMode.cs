namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Whether a LastPass login that passed its second factor makes this device trusted (with a
    /// device token kept per user), so that later logins skip the second factor.
    /// </summary>
    public enum LastPassTwoFactorAuthenticationTrustMode
    {
        NoTrust,
        TrustDevice
    }
}
