namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes intel AMT sessions.
    /// </summary>
    public class IntelAMTConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
