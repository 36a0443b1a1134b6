namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes spiceworks sessions.
    /// </summary>
    public class SpiceworksConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
