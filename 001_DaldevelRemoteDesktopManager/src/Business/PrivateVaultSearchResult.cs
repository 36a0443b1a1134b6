namespace Daldevel.RemoteDesktopManager.Business
{
    public class PrivateVaultSearchResult
    {
        public Connection Connection { get; set; }

        public string GetConnectionID()
        {
            return Connection.ID.ToString();
        }
    }
}
