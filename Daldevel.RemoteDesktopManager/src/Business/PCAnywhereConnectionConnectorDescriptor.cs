namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes pcAnywhere sessions.
    /// </summary>
    public class PCAnywhereConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
