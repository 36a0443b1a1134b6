namespace Daldevel.RemoteDesktopManager.Data
{
    /// <summary>
    /// Where a private key is found: a file, inline text, or the credential entry an entry points at.
    /// </summary>
    public enum PrivateKeyType
    {
        File,
        Text,
        Credential
    }
}
