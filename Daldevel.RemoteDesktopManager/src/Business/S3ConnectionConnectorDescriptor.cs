namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes amazon S3 sessions.
    /// </summary>
    public class S3ConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
