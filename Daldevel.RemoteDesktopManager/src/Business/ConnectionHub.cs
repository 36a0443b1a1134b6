namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where an entry read from a password hub is kept on it; never saved elsewhere.
    /// </summary>
    public class ConnectionHub
    {
        public string VaultID { get; set; }

        public string EntryID { get; set; }
    }
}
