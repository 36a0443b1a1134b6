namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Which displays a VNC session shows.
    /// </summary>
    public enum VNCSelectDisplayMode
    {
        All,
        Primary,
        Prompt
    }
}
