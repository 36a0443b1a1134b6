using System.Linq;
using AppKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Core;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using OnePasswordManagement;
using PasswordManagerAccess.Duo;
using PasswordManagerAccess.LastPass;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The prompts of the password managers: their passwords, second factors and item lists.
    /// </summary>
    public static partial class UIService
    {
        /// <summary>
        /// The accounts of the open LastPass vault; the ID of the one chosen, none on cancel.
        /// </summary>
        public static ISelectLastPassResult ShowSelectLastPassEntry(ConnectionEngine engine, CredentialsConnection credentialConnection)
        {
            Account[] accounts = LastPassManager.AccountList().ToArray();
            int index = ShowSelectionList(MsgResources.SelectALastPassAccount, accounts.Select(a => $"{a.Name} ({a.Username})").ToArray());
            return new SelectLastPassResult(index >= 0 ? accounts[index].Id : null);
        }

        public static ISharePasswordResult ShowLastPassLogin(ConnectionEngine engine, string accountName)
        {
            return new SharePasswordResult(AskSecret(string.Format(MsgResources.EnterThePasswordOfX, accountName), "LastPass"));
        }

        public static ISharePasswordResult ShowOnePasswordLogin(ConnectionEngine engine, string name)
        {
            return new SharePasswordResult(AskSecret(string.Format(MsgResources.EnterThePasswordOfX, name), "1Password"));
        }

        /// <summary>
        /// The items of a 1Password keychain; the one chosen, null on cancel.
        /// </summary>
        public static KeychainItem ShowSelectOnePasswordEntry(ConnectionEngine engine, Keychain keychain)
        {
            int index = ShowSelectionList(MsgResources.SelectAOnePasswordItem, keychain.Items.Select(i => $"{i.Title} ({i.UserName})").ToArray());
            return index >= 0 ? keychain.Items[index] : null;
        }

        /// <summary>
        /// The Duo devices with the factors allowed (push, phone call, passcodes); the device and
        /// factor chosen.
        /// </summary>
        public static IDuo2FAResult ShowPasswordManagerAccessDuo2FA(DuoDevice[] devices, bool allowPush, bool allowPhoneCall, bool allowPasscode)
        {
            var choices = devices.SelectMany(device => device.Factors
                .Where(factor => factor == DuoFactor.Push ? allowPush : factor == DuoFactor.Call ? allowPhoneCall : allowPasscode)
                .Select(factor => (Device: device, Factor: factor))).ToArray();
            int index = ShowSelectionList(MsgResources.SelectTheDuoDeviceAndFactor, choices.Select(c => $"{c.Device.Name}: {c.Factor}").ToArray());
            return index >= 0 ? new Duo2FAResult(choices[index].Device, choices[index].Factor) : new Duo2FAResult(null, default);
        }

        /// <summary>
        /// Asks to approve the sign-in with the method named, or to type its passcode; an empty
        /// answer waits for the approval.
        /// </summary>
        public static IPasscodeResult ShowPasswordManagerAccessOOB2FA(ConnectionEngine engine, string message)
        {
            return new PasscodeResult(AskPasscode(string.Format(MsgResources.ApproveTheSignInWithXOrTypeAPasscode, message)));
        }

        /// <summary>
        /// Asks for the code of the second factor. The remember-this-device choice is not drawn:
        /// the trust mode of the options decides.
        /// </summary>
        public static IPasscodeResult ShowPasswordManagementTwoFactorLogin(ConnectionEngine engine, PasswordManagerAccessTwoFactorMode mode, bool showRememberThisDevice)
        {
            return new PasscodeResult(AskPasscode(string.Format(MsgResources.EnterTheXCode, mode)));
        }

        private static string AskPasscode(string message)
        {
            NSTextField field = new NSTextField();
            return Alert(message, null, NSAlertStyle.Informational, 0, null, field, UIResources.butOK, UIResources.butCancel) == 0 ? field.StringValue : null;
        }
    }
}
