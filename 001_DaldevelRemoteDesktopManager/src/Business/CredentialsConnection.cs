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

        public string OTPKey { get; set; }

        public int OTPTimeStep { get; set; } = 30;

        public OTPCodeSize OTPCodeSize { get; set; }

        public OTPHashAlgorithm OTPHashAlgorithm { get; set; }

        public string OTPQRCodeAccountName { get; set; }

        public string OTPQRCodeApplicationName { get; set; }
    }
}
