namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The VPN an entry opens before it connects, or for a personal VPN entry the VPN itself.
    /// </summary>
    public class VPNConnection
    {
        public VPNApplication Application { get; set; }

        public string Host { get; set; }

        public VPNMode Mode { get; set; }

        public VPNCloseMode CloseMode { get; set; }

        public string VPNName { get; set; }
    }
}
