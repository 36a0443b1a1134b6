/*
 * Holds one entry's gathered user name, domain, password, description, permission flags and
 * one-time-password settings as plain values, filled in by whoever gathers them.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One entry's credentials as ConnectionTypeManager.GetHostCredentialInfo gathers them.
    /// </summary>
    public class CredentialInfo
    {
        public string UserName { get; set; }

        public string Domain { get; set; }

        public string Password { get; set; }

        public string Description { get; set; }

        public bool CanUseInsecure { get; set; }

        /// <summary>
        /// Both permission flags start true, so a gatherer that never sets them leaves the password
        /// usable and viewable.
        /// </summary>
        public bool CanUsePassword { get; set; } = true;

        public bool CanViewPassword { get; set; } = true;

        public string OTPCode { get; set; }

        public string OTPAccountName { get; set; }

        public string OTPApplicationName { get; set; }

        public string OTPKey { get; set; }

        public int OTPTimeStep { get; set; }

        public int OTPCodeSize { get; set; }

        public string OTPHashAlgorithm { get; set; }
    }
}
