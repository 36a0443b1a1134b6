namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The transport that the RDP engine uses to reach a gateway.
    /// </summary>
    public enum FreeRDPGatewayTransport
    {
        Auto,
        Http,
        Rpc
    }
}
