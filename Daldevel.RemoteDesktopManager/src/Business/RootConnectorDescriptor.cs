namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes root sessions.
    /// </summary>
    public class RootConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
