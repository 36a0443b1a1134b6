/*
 * Resolves credentials from the entry's own credential part instead of from another entry,
 * replacing both the reading and the prompt check of the base resolver.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Credentials stored in the entry's own credential part, with no repository behind them.
    /// </summary>
    public class CredentialNoneResolver : CredentialResolver
    {
        public CredentialNoneResolver(ConnectionEngine engine, CredentialsConnection credentials)
            : base(engine, credentials)
        {
        }

        public override void Resolve(Connection connection, bool resolving)
        {
            UserName = Credentials.UserName;
            Domain = Credentials.Domain;
            // Only the password goes through the action service; the other values are copied as
            // stored.
            Password = Kernel.ActionService.ResolvePassword(Engine, Credentials.Password);
            Description = Credentials.Description;

            // The one-time code is looked up only when resolving; otherwise OTPInfo keeps whatever
            // it held.
            if (resolving)
            {
                OTPInfo = OtpHelper.GetOTPInfo(Engine, connection, null, out _);
            }
        }

        /// <summary>
        /// Asks whenever either prompt flag is set, whatever values are stored.
        /// </summary>
        public override bool HasPromptForCredentials(Connection connection)
        {
            return Credentials.PromptForCredential || Credentials.PromptForPassword;
        }
    }
}
