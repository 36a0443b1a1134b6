namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes data entry sessions.
    /// </summary>
    public class DataEntryConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
