namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The application that opens VNC entries.
    /// </summary>
    public enum VNCType
    {
        Embedded,
        ScreenSharing
    }
}
