/*
 * One data entry kind and its subtype; DataEntryConnection keeps an array of these.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DataEntryConnectionTypeInfo
    {
        public DataEntryConnectionType DataEntryConnectionType { get; set; }

        public string SubConnectionType { get; set; }
    }
}
