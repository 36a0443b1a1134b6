namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A user's own settings laid over an entry of the type it was created for. An empty one
    /// (no type) overrides nothing.
    /// </summary>
    public class BaseConnectionOverride
    {
        public ConnectionType? ConnectionType { get; set; }

        public string ConnectionSubType { get; set; }
    }
}
