using System;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The rights of the user signed in to a data source: an administrator has them all; others
    /// have a right on an entry unless the entry's own permissions grant it to other roles only.
    /// </summary>
    public class SecurityRole
    {
        public string Name { get; set; }

        public bool IsAdministrator { get; set; }

        public bool HasAccess(Connection connection, SecurityRoleRight right)
        {
            if (IsAdministrator || connection.Security.RoleOverride != SecurityRoleOverride.Custom)
            {
                return true;
            }

            var permissions = connection.Security.Permissions.Where(p => p.Right == right).ToArray();
            return permissions.Length == 0 || permissions.Any(p => p.Roles.Contains(Name, StringComparer.OrdinalIgnoreCase));
        }
    }
}
