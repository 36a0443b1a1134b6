namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A right on an entry, granted to the roles named.
    /// </summary>
    public class ConnectionPermission
    {
        public SecurityRoleRight Right { get; set; }

        public string[] Roles { get; set; } = new string[0];
    }
}
