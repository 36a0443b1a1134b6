/*
 * Describes the data report kind by overriding base descriptor values: an Information entry with
 * no host, embedded opening supported and external opening reported as unsupported.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DataReportConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.DataReport;

        public override string Name => "Data report";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Information;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
