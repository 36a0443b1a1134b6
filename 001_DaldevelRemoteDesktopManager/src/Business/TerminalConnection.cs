namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Terminal settings of SSH, telnet and serial entries.
    /// </summary>
    public class TerminalConnection
    {
        public PortForward[] PortForwards { get; set; } = new PortForward[0];

        public DataPrivateKey PrivateKey { get; set; }
    }
}
