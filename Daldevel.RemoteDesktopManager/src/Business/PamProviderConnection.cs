namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The PAM part of a PAM provider entry: the kind of provider and the account PAM uses on it.
    /// </summary>
    public class PamProviderConnection
    {
        public string ProviderType { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public PamHeartbeat Heartbeat { get; set; } = new PamHeartbeat();
    }
}
