/*
 * Inventory report entries: information category, HasHost false, and SupportEmbedded true with
 * SupportExternal false, so this kind is reported as opening embedded only.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class InventoryReportConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.InventoryReport;

        public override string Name => "Inventory report";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Information;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
