namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes HP RGS sessions.
    /// </summary>
    public class HpRGSConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
