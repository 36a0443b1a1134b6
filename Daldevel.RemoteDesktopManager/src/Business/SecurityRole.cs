using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the user may do with the entries of a data source: everything as an administrator,
    /// otherwise what Rights holds.
    /// </summary>
    public class SecurityRole
    {
        public bool IsAdministrator { get; set; } = true;

        public HashSet<SecurityRoleRight> Rights { get; } = new HashSet<SecurityRoleRight>();

        public bool HasAccess(Connection connection, SecurityRoleRight right)
        {
            return IsAdministrator || Rights.Contains(right);
        }

        public bool CanExecute(Connection connection)
        {
            return HasAccess(connection, SecurityRoleRight.Execute);
        }
    }
}
