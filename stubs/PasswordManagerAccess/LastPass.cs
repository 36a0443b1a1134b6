// Stand-in for the password-manager client library (PasswordManagerAccess.LastPass): opens a vault from the local vault file of the user (PasswordManagerAccess/LastPass/<user>.json), checking the password and the second factor the file asks for.
using PasswordManagerAccess.Common;
using PasswordManagerAccess.Duo;
using PasswordManagerAccess.LastPass.Ui;

namespace PasswordManagerAccess.LastPass
{
    public enum Platform
    {
        Desktop,
        Mobile
    }

    /// <summary>Who logs in: the platform, the trusted-device token (Id) and its description.</summary>
    public class ClientInfo
    {
        public ClientInfo(Platform platform, string id, string description)
        {
            Platform = platform;
            Id = id;
            Description = description;
        }

        public Platform Platform { get; }

        public string Id { get; }

        public string Description { get; }
    }

    public class Account
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Url { get; set; }

        public string Path { get; set; }

        public string Notes { get; set; }
    }

    public class Vault
    {
        private Vault(Account[] accounts)
        {
            Accounts = accounts;
        }

        public Account[] Accounts { get; }

        /// <summary>
        /// Opens the vault of the user from its file in vaultFolder (null: the user's config
        /// folder). A wrong user name or password fails with BadCredentialsException; the second
        /// factor the file names is asked through ui unless the client's device token is trusted,
        /// and a remembered answer makes the token trusted.
        /// </summary>
        public static Vault Open(string username, string password, ClientInfo clientInfo, IUi ui, string vaultFolder)
        {
            string path = VaultFile.PathOf(vaultFolder, "LastPass", username ?? string.Empty);
            LastPassVaultFile file = VaultFile.Load<LastPassVaultFile>(path) ?? throw new BadCredentialsException("Invalid username");
            if (file.Password != password)
            {
                throw new BadCredentialsException("Invalid password");
            }

            bool trusted = !string.IsNullOrEmpty(clientInfo.Id) && file.TrustedDevices.Contains(clientInfo.Id);
            if (!string.IsNullOrEmpty(file.SecondFactor) && !trusted && AskSecondFactor(file, ui) && !string.IsNullOrEmpty(clientInfo.Id))
            {
                file.TrustedDevices.Add(clientInfo.Id);
                VaultFile.Save(path, file);
            }

            return new Vault(file.Accounts.ToArray());
        }

        /// <summary>Asks the second factor; true when the user wants this device remembered.</summary>
        private static bool AskSecondFactor(LastPassVaultFile file, IUi ui)
        {
            switch (file.SecondFactor)
            {
                case "GoogleAuth":
                    return CheckOtp(file, ui.ProvideGoogleAuthPasscode());
                case "MicrosoftAuth":
                    return CheckOtp(file, ui.ProvideMicrosoftAuthPasscode());
                case "Yubikey":
                    return CheckOtp(file, ui.ProvideYubikeyPasscode());
                case "LastPassAuth":
                    return CheckOob(file, ui.ApproveLastPassAuth());
                case "Duo":
                    return CheckOob(file, ui.ApproveDuo());
                case "SalesforceAuth":
                    return CheckOob(file, ui.ApproveSalesforceAuth());
                case "DuoPrompt":
                    return CheckDuo(file, ui);
                default:
                    throw new BaseException("Unsupported second factor " + file.SecondFactor);
            }
        }

        private static bool CheckOtp(LastPassVaultFile file, OtpResult result)
        {
            VaultFile.CheckPasscode(file.Passcode, result.Passcode);
            return result.RememberMe;
        }

        private static bool CheckOob(LastPassVaultFile file, OobResult result)
        {
            if (result.WaitForOutOfBand)
            {
                CheckApproval(file.Approved);
            }
            else
            {
                VaultFile.CheckPasscode(file.Passcode, result.Passcode);
            }

            return result.RememberMe;
        }

        private static bool CheckDuo(LastPassVaultFile file, IDuoUi ui)
        {
            DuoDevice[] devices = file.DuoDevices.Select(d => new DuoDevice(d.Id, d.Name, d.Factors)).ToArray();
            DuoChoice choice = ui.ChooseDuoFactor(devices) ?? throw new CanceledMultiFactorException("Duo is canceled by the user");
            if (choice.Factor == DuoFactor.Passcode)
            {
                VaultFile.CheckPasscode(file.Passcode, ui.ProvideDuoPasscode(choice.Device));
            }
            else
            {
                ui.UpdateDuoStatus(DuoStatus.Info, "Waiting for the approval on " + choice.Device.Name);
                ui.UpdateDuoStatus(file.Approved ? DuoStatus.Success : DuoStatus.Error, file.Approved ? "Approved" : "Declined");
                CheckApproval(file.Approved);
            }

            return choice.RememberMe;
        }

        private static void CheckApproval(bool approved)
        {
            if (!approved)
            {
                throw new BadMultiFactorException("Out of band authentication failed");
            }
        }
    }

    /// <summary>
    /// A user's vault file: the password, the second factor ("GoogleAuth", "MicrosoftAuth",
    /// "Yubikey", "LastPassAuth", "Duo", "SalesforceAuth", "DuoPrompt" or none), the passcode it
    /// expects, whether out-of-band requests are approved, the Duo devices, the trusted device
    /// tokens and the accounts.
    /// </summary>
    internal class LastPassVaultFile
    {
        public string Password { get; set; }

        public string SecondFactor { get; set; }

        public string Passcode { get; set; }

        public bool Approved { get; set; }

        public List<DuoDeviceEntry> DuoDevices { get; set; } = new List<DuoDeviceEntry>();

        public List<string> TrustedDevices { get; set; } = new List<string>();

        public List<Account> Accounts { get; set; } = new List<Account>();
    }

    internal class DuoDeviceEntry
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public DuoFactor[] Factors { get; set; }
    }
}
