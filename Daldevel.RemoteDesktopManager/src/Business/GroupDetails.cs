/*
 * Carries a folder's group type, a sub-type string and a data connection string.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class GroupDetails
    {
        public GroupConnectionType GroupType { get; set; }

        public string ConnectionSubType { get; set; }

        public DataConnectionString ConnectionString { get; set; }
    }
}
