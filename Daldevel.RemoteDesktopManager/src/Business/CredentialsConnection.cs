namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The credential part of an entry: for a credential entry its kind and stored values, for any
    /// entry its prompt flags.
    /// </summary>
    public class CredentialsConnection
    {
        public CredentialResolverConnectionType CredentialType { get; set; }

        public string ConnectionSubType { get; set; }

        public bool PromptForCredential { get; set; }

        public bool PromptForPassword { get; set; }

        public string UserName { get; set; }

        public string Domain { get; set; }

        public string Password { get; set; }

        public string Description { get; set; }

        public DataConnectionString ConnectionString { get; set; }

        public DataPrivateKey PrivateKey { get; set; }

        /// <summary>
        /// For a private key: the key agent loads it when it starts.
        /// </summary>
        public bool PrivateKeyAutomaticallyLoadToKeyAgent { get; set; }

        public string OTPKey { get; set; }

        public int OTPTimeStep { get; set; } = 30;

        public OTPCodeSize OTPCodeSize { get; set; }

        public OTPHashAlgorithm OTPHashAlgorithm { get; set; }

        public string OTPQRCodeAccountName { get; set; }

        public string OTPQRCodeApplicationName { get; set; }

        /// <summary>
        /// LastPass: the account (user name) whose vault is opened, its password (empty: asked),
        /// whether the password is asked every time, and the name of the account chosen in it.
        /// </summary>
        public string LastPassAccountName { get; set; }

        public string LastPassPassword { get; set; }

        public bool LastPassAlwaysPromptForPassword { get; set; }

        public string LastPassName { get; set; }

        /// <summary>
        /// 1Password: an account signed in to (login method, server address, user name, password
        /// or service account token, account key) and its vault; or, with no user name, a local
        /// keychain file (database) and its master password. An empty password is asked, as is
        /// any password when always asked.
        /// </summary>
        public OnePasswordManagement.OnePasswordLoginMethod OnePasswordLoginMethod { get; set; }

        public string OnePasswordUrl { get; set; }

        public string OnePasswordUserName { get; set; }

        public string OnePasswordPassword { get; set; }

        public string OnePasswordAccountKey { get; set; }

        public string OnePasswordVaultName { get; set; }

        public string OnePasswordDatabaseName { get; set; }

        public bool OnePasswordAlwaysPromptForPassword { get; set; }

        /// <summary>
        /// PM Pro: the server address, the API token (or a reference to a token kept on this
        /// computer, see PMProManager.ResolveLocalToken), the resource and its account.
        /// </summary>
        public string PMProUrl { get; set; }

        public string PMProToken { get; set; }

        public string PMProResourceName { get; set; }

        public string PMProAccountName { get; set; }
    }
}
