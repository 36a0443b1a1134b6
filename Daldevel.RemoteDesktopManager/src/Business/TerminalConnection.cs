namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Terminal settings of SSH, telnet and serial entries.
    /// </summary>
    public class TerminalConnection
    {
        public PortForward[] PortForwards { get; set; } = new PortForward[0];

        public DataPrivateKey PrivateKey { get; set; }

        /// <summary>
        /// Where the entry's key is found; an entry with no key of its own uses its credential entry's.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Data.PrivateKeyType PrivateKeyType => PrivateKey?.PrivateKeyType ?? Data.PrivateKeyType.Credential;
    }
}
