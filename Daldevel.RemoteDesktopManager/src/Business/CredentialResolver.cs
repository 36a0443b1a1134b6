using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Finds the credentials of one way of getting them. A way that takes them from another entry
    /// (FindSource) reads that entry's credentials, and asks for credentials when there is no
    /// such entry or when that entry asks for them.
    /// </summary>
    public abstract class CredentialResolver
    {
        protected CredentialResolver(ConnectionEngine engine, CredentialsConnection credentials)
        {
            Engine = engine;
            Credentials = credentials;
        }

        public ConnectionEngine Engine { get; }

        public CredentialsConnection Credentials { get; }

        public string UserName { get; protected set; }

        public string Domain { get; protected set; }

        public string Password { get; protected set; }

        public string Description { get; protected set; }

        public bool CanUseInsecure { get; protected set; }

        public bool CanUsePassword { get; protected set; } = true;

        public bool CanViewPassword { get; protected set; } = true;

        public OTPInfo OTPInfo { get; protected set; }

        /// <summary>
        /// Reads the credentials for the entry from a copy of its source, which resolving leaves as
        /// it is stored; the current one-time code only when resolving.
        /// </summary>
        public virtual void Resolve(Connection connection, bool resolving)
        {
            var source = FindSource(connection);

            if (source == null || source == connection)
            {
                return;
            }

            var info = ConnectionTypeManager.GetHostCredentialInfo(Engine, source.Copy(), connection, CredentialRepositoryDestination.None, resolving);
            UserName = info.UserName;
            Domain = info.Domain;
            Password = info.Password;
            Description = info.Description;
            CanUseInsecure = info.CanUseInsecure;
            CanUsePassword = info.CanUsePassword;
            CanViewPassword = info.CanViewPassword;
        }

        public virtual bool HasPromptForCredentials(Connection connection)
        {
            var source = FindSource(connection);
            return source == null || (source != connection && ConnectionTypeManager.GetHostHasPromptForCredentials(Engine, source));
        }

        /// <summary>
        /// The entry the credentials come from; null when there is none.
        /// </summary>
        protected virtual Connection FindSource(Connection connection)
        {
            return null;
        }
    }
}
