namespace Daldevel.RemoteDesktopManager.Business
{
    public class SyncConnection
    {
        public SyncConnectionType SyncType { get; set; }

        public string ConnectionSubType { get; set; }

        public string Source { get; set; }
    }
}
