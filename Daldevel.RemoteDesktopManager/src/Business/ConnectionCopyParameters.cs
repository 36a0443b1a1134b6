namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What a copy of an entry takes along besides its settings.
    /// </summary>
    [System.Flags]
    public enum ConnectionCopyParameters
    {
        None = 0,
        Credentials = 1,
        SubConnections = 2
    }
}
