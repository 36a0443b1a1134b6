namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Who may see and use an entry: its own permissions, or those of its folder when not
    /// overridden.
    /// </summary>
    public class ConnectionSecurityInfo
    {
        public SecurityRoleOverride RoleOverride { get; set; }

        public SecurityRoleOverride ViewOverride { get; set; }

        public AllowOffline AllowOffline { get; set; }

        public ConnectionPermission[] Permissions { get; set; } = new ConnectionPermission[0];
    }
}
