namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes AWS console sessions.
    /// </summary>
    public class AwsConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
