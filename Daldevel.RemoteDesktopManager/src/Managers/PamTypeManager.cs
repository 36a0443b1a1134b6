using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class PamTypeManager
    {
        private const string EntryName = "PAM account";

        /// <summary>
        /// The kind of account the PAM entry holds; null when it names none.
        /// </summary>
        public static EntryKindDescriptor Find(ConnectionEngine engine, Connection connection)
        {
            var credentialType = connection.PAM.CredentialType;
            return string.IsNullOrEmpty(credentialType) ? null : new EntryKindDescriptor(EntryName, credentialType, connection.ConnectionSubType);
        }
    }
}
