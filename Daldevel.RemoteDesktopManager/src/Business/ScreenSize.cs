namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The desktop size of a remote desktop session; UseDefault leaves it to the options.
    /// </summary>
    public enum ScreenSize
    {
        UseDefault,
        S640x480,
        S800x600,
        S1024x768,
        S1280x1024,
        S1440x900,
        S1600x1200,
        S1680x1050,
        S1920x1200,
        S1920x1080
    }
}
