namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes RDP sessions.
    /// </summary>
    public class RDPConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
        protected override bool IsRDP => true;
    }
}
