/*
 * Describes the data source kind by overriding base descriptor values: category Other, no host,
 * and external opening reported as unsupported.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DataSourceConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.DataSource;

        public override string Name => "Data source";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Other;

        public override bool HasHost => false;

        public override bool SupportExternal => false;
    }
}
