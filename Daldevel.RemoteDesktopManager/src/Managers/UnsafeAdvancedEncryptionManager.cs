namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Holds the master key, opened with the application password once it is entered (it is kept
    /// encrypted with the password in EncryptionInfo); null until then.
    /// </summary>
    public static class UnsafeAdvancedEncryptionManager
    {
        public static byte[] Masterkey { get; set; }
    }
}
