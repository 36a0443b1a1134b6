namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How a host is checked to be online.
    /// </summary>
    public enum PingConnectionMethod
    {
        Ping,
        Port
    }
}
