using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Data;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A private key for SSH-based entries and private-key credentials: where it is found (a file,
    /// its text, or the entry's credential entry), the key itself and the passphrase that opens it.
    /// </summary>
    public class DataPrivateKey
    {
        public PrivateKeyType PrivateKeyType { get; set; }

        public string PrivateKeyFileName { get; set; }

        public string PrivateKeyData { get; set; }

        public string Passphrase { get; set; }

        [XmlIgnore]
        public string PrivateKeyPassPhrase
        {
            get => Passphrase;
            set => Passphrase = value;
        }
    }
}
