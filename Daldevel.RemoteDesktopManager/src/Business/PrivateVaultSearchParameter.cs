namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What to look for in the user's private vault: an entry by its name, of one of the types.
    /// </summary>
    public class PrivateVaultSearchParameter
    {
        public string SearchString { get; set; }

        public ConnectionType[] ConnectionTypes { get; set; }
    }
}
