namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The answer to the warning that a password was found in a breach.
    /// </summary>
    public enum PasswordPwnedValidationResult
    {
        Change,
        Ignore,
        AlwaysIgnore
    }
}
