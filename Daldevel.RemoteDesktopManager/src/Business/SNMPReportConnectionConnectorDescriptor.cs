namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes SNMP report sessions.
    /// </summary>
    public class SNMPReportConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
