namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A private key for SSH-based entries and private-key credentials: the key itself (PEM text)
    /// and the passphrase that opens it.
    /// </summary>
    public class DataPrivateKey
    {
        public string PrivateKeyData { get; set; }

        public string Passphrase { get; set; }
    }
}
