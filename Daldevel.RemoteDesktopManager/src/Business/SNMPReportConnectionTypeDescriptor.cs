/*
 * Describes the SNMP report type in the Information category with default port 161, the standard
 * SNMP port. It reports embedded support but no external mode.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SNMPReportConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SNMPReport;

        public override string Name => "SNMP report";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Information;

        public override int DefaultPort => 161;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
