namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Holds the master key derived from the application password once it is entered; null
    /// until then.
    /// </summary>
    public static class UnsafeAdvancedEncryptionManager
    {
        public static byte[] Masterkey { get; set; }
    }
}
