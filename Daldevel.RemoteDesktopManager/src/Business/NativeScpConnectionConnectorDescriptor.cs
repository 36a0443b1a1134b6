namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes SCP sessions.
    /// </summary>
    public class NativeScpConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
