/*
 * SSH key entries: terminal category with no host, credentials and private keys supported, opened
 * embedded only, and the key read and written through the entry's credentials.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativeSshKeyDashboardConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SSHKey;

        public override string Name => "SSH key";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override bool HasHost => false;

        public override bool SupportCredentials => true;

        public override bool SupportPrivateKey => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;

        /// <summary>
        /// An SSH key entry keeps its key in its credentials.
        /// </summary>
        public override DataPrivateKey GetPrivateKey(Connection connection)
        {
            // Reads through Credentials without a null check, so the entry must have a Credentials
            // object set before this is called.
            return connection.Credentials.PrivateKey;
        }

        /// <summary>
        /// Writes the same field GetPrivateKey reads, so a key set here is the one read back;
        /// Credentials must already be non-null.
        /// </summary>
        public override void SetPrivateKey(Connection connection, DataPrivateKey privateKey)
        {
            connection.Credentials.PrivateKey = privateKey;
        }
    }
}
