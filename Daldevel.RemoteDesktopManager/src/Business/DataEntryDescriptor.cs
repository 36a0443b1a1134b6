/*
 * Describes the data entry kind by overriding base descriptor values: an Information entry with no
 * host that reports neither opening nor external opening as supported.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DataEntryDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.DataEntry;

        public override string Name => "Data entry";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Information;

        public override bool HasHost => false;

        public override bool SupportOpen => false;

        public override bool SupportExternal => false;
    }
}
