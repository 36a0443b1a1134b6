namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes serial sessions.
    /// </summary>
    public class NativeSerialConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
