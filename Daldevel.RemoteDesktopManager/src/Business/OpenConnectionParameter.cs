namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How an entry is being opened.
    /// </summary>
    public class OpenConnectionParameter
    {
        /// <summary>
        /// Credentials entered for this opening; when set they are used in place of the entry's.
        /// </summary>
        public CredentialInfo Credentials { get; set; }
    }
}
