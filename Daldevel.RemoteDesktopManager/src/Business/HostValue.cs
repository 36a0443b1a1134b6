namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Which value of an entry selects its host.
    /// </summary>
    public enum HostValue
    {
        Host,
        Name
    }
}
