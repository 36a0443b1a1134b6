// Stand-in for the password-manager client library (PasswordManagerAccess.OnePassword): signs in to a 1Password server whose account is read from a local file (PasswordManagerAccess/OnePassword/<server host>.json) and opens its vaults.
using PasswordManagerAccess.Common;

namespace PasswordManagerAccess.OnePassword
{
    /// <summary>The second factor a 1Password account may ask for.</summary>
    public interface IUi
    {
        OtpResult ProvideGoogleAuthPasscode();
    }

    /// <summary>A signed-in session to a 1Password server.</summary>
    public class Session
    {
        internal Session(string domain, OnePasswordServerFile server)
        {
            Domain = domain;
            Server = server;
        }

        public string Domain { get; }

        internal OnePasswordServerFile Server { get; }
    }

    public class VaultInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }

    public class Account
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Url { get; set; }

        public string Note { get; set; }
    }

    public class Vault
    {
        internal Vault(VaultInfo info, Account[] accounts)
        {
            Info = info;
            Accounts = accounts;
        }

        public VaultInfo Info { get; }

        public Account[] Accounts { get; }
    }

    public static class Client
    {
        /// <summary>
        /// Signs a user in with the password and account key (secret key); a user whose file
        /// entry has a passcode is asked for it through ui, the device UUID names who signs in.
        /// </summary>
        public static Session LogIn(string username, string password, string accountKey, string deviceUuid, string domain, IUi ui)
        {
            OnePasswordServerFile server = Load(domain);
            OnePasswordUser user = server.Users.FirstOrDefault(u => string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != password || user.AccountKey != accountKey)
            {
                throw new BadCredentialsException("Username, password or account key is incorrect");
            }

            if (!string.IsNullOrEmpty(user.Passcode))
            {
                VaultFile.CheckPasscode(user.Passcode, ui.ProvideGoogleAuthPasscode().Passcode);
            }

            return new Session(domain, server);
        }

        /// <summary>Signs a service account in with its token.</summary>
        public static Session LogInServiceAccount(string token, string domain)
        {
            OnePasswordServerFile server = Load(domain);
            if (string.IsNullOrEmpty(token) || !server.ServiceAccountTokens.Contains(token))
            {
                throw new BadCredentialsException("Service account token is invalid");
            }

            return new Session(domain, server);
        }

        public static VaultInfo[] ListAllVaults(Session session)
        {
            return session.Server.Vaults.Select(v => new VaultInfo { Id = v.Id, Name = v.Name }).ToArray();
        }

        public static Vault OpenVault(VaultInfo info, Session session)
        {
            OnePasswordVault vault = session.Server.Vaults.FirstOrDefault(v => v.Id == info.Id) ?? throw new BaseException("Vault not found");
            return new Vault(info, vault.Accounts.ToArray());
        }

        /// <summary>The server's file, named by the host of its address.</summary>
        private static OnePasswordServerFile Load(string domain)
        {
            string host = Uri.TryCreate(domain, UriKind.Absolute, out Uri uri) ? uri.Host : domain ?? string.Empty;
            return VaultFile.Load<OnePasswordServerFile>(VaultFile.PathOf(null, "OnePassword", host))
                ?? throw new BaseException("Unable to reach " + domain);
        }
    }

    /// <summary>A server's file: its users, service account tokens and vaults.</summary>
    internal class OnePasswordServerFile
    {
        public List<OnePasswordUser> Users { get; set; } = new List<OnePasswordUser>();

        public List<string> ServiceAccountTokens { get; set; } = new List<string>();

        public List<OnePasswordVault> Vaults { get; set; } = new List<OnePasswordVault>();
    }

    internal class OnePasswordUser
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string AccountKey { get; set; }

        public string Passcode { get; set; }
    }

    internal class OnePasswordVault
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public List<Account> Accounts { get; set; } = new List<Account>();
    }
}
