namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The graphics codec that the RDP engine asks the server for.
    /// </summary>
    public enum FreeRDPCodecLevel
    {
        Default,
        RemoteFX,
        H264
    }
}
