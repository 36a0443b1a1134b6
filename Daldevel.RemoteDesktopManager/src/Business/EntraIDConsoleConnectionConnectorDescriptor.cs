namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes entra ID console sessions.
    /// </summary>
    public class EntraIDConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
