// Stand-in for the password-manager client library (PasswordManagerAccess.LastPass.Ui): the UI the vault asks for second factors.
using PasswordManagerAccess.Common;
using PasswordManagerAccess.Duo;

namespace PasswordManagerAccess.LastPass.Ui
{
    /// <summary>
    /// The answer to an out-of-band prompt: cancel, a passcode typed in, or wait for the approval
    /// given on the device.
    /// </summary>
    public class OobResult
    {
        public static readonly OobResult Cancel = new OobResult(false, null, false);

        private OobResult(bool waitForApproval, string passcode, bool rememberMe)
        {
            WaitForOutOfBand = waitForApproval;
            Passcode = passcode;
            RememberMe = rememberMe;
        }

        public bool WaitForOutOfBand { get; }

        public string Passcode { get; }

        public bool RememberMe { get; }

        public static OobResult WaitForApproval(bool rememberMe)
        {
            return new OobResult(true, null, rememberMe);
        }

        public static OobResult ContinueWithPasscode(string passcode, bool rememberMe)
        {
            return new OobResult(false, passcode, rememberMe);
        }
    }

    public interface IUi : IDuoUi
    {
        OtpResult ProvideGoogleAuthPasscode();

        OtpResult ProvideMicrosoftAuthPasscode();

        OtpResult ProvideYubikeyPasscode();

        OobResult ApproveLastPassAuth();

        OobResult ApproveDuo();

        OobResult ApproveSalesforceAuth();
    }
}
