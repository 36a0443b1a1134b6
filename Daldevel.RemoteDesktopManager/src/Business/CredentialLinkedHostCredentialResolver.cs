/*
 * Resolves an entry's credentials from the host entry whose Url matches the entry's own, handing
 * that host to the base resolver to read.
 */
using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The credentials of the host entry for the entry's host.
    /// </summary>
    public class CredentialLinkedHostCredentialResolver : CredentialResolver
    {
        public CredentialLinkedHostCredentialResolver(ConnectionEngine engine, CredentialsConnection credentials)
            : base(engine, credentials)
        {
        }

        protected override Connection FindSource(Connection connection)
        {
            // Hosts with an empty Url are skipped, so an entry without a Url never finds one; Urls
            // compare ignoring case and the first match is used.
            return Engine.Connections.FirstOrDefault(c => c.ConnectionType == ConnectionType.Host && !string.IsNullOrEmpty(c.Url)
                && string.Equals(c.Url, connection.Url, StringComparison.OrdinalIgnoreCase));
        }
    }
}
