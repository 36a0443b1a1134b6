namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes RD Gateway console sessions.
    /// </summary>
    public class RDGatewayConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
