namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Settings imposed by an administrator over the user's options.
    /// </summary>
    public class Policy
    {
        /// <summary>
        /// 1 forces the revocation check of server certificates on, 2 forces it off; any other
        /// value leaves the user's option.
        /// </summary>
        public int CheckForServerCertificateRevocation { get; set; }
    }
}
