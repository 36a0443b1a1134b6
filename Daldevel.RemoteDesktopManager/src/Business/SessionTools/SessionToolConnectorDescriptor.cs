namespace Daldevel.RemoteDesktopManager.Business.SessionTools
{
    /// <summary>
    /// Opens and closes session tool sessions.
    /// </summary>
    public class SessionToolConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
