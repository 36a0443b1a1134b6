/*
 * Resolves entries' secrets in place: each entry's sensitive values (one-time password keys,
 * private key passphrase) first, then its passwords, where no credentials were entered for this
 * opening, so they come from the entry's credential entry or resolver. It works on one entry or on
 * each entry of an array.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// Resolving an entry's passwords with its sensitive values.
    /// </summary>
    public static partial class ActionService
    {
        /// <summary>
        /// The attachment is opened with the entry's passwords resolved.
        /// </summary>
        public static void ResolvePasswords(ConnectionEngine engine, Connection connectionToResolve, AttachmentItem attachment)
        {
            // With no credentials given for this opening, the entry's credential entry or resolver
            // supplies them.
            ResolvePasswords(engine, connectionToResolve, openConnectionParameters: null);
        }

        public static void ResolveSensitivesAndPasswords(ConnectionEngine engine, Connection connectionToResolve)
        {
            ResolveSensitives(engine, connectionToResolve);
            ResolvePasswords(engine, connectionToResolve, openConnectionParameters: null);
        }

        public static void ResolveSensitivesAndPasswords(ConnectionEngine engine, Connection[] connections)
        {
            // Each entry is resolved in place, in array order; an empty array changes nothing.
            foreach (Connection connection in connections)
            {
                ResolveSensitivesAndPasswords(engine, connection);
            }
        }
    }
}
