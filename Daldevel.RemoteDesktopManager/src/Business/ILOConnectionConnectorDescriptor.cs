namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes iLO sessions.
    /// </summary>
    public class ILOConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
