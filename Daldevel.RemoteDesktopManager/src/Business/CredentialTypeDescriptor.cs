/*
 * Describes the credential entry type and maps the generic host credential accessors onto the
 * entry's credential part. Getters turn a null stored value into an empty string, setters write
 * values straight through, and the one-time-password pair converts between an OTPInfo and the flat
 * OTP fields of that part.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A credential entry: it keeps its values in its credential part, not on the entry.
    /// </summary>
    public class CredentialTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Credential;

        public override string Name => "Credential";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Credential;

        public override bool HasHost => false;

        /// <summary>
        /// The entry holds credentials for others to use but can't be opened, in the application or
        /// externally.
        /// </summary>
        public override bool SupportCredentials => true;

        public override bool SupportOpen => false;

        public override bool SupportExternal => false;

        public override string GetHostUserName(Connection connection)
        {
            return connection.Credentials.UserName ?? string.Empty;
        }

        public override void SetHostUserName(Connection connection, string userName)
        {
            // Setters store null as given; only the getters turn null into an empty string.
            connection.Credentials.UserName = userName;
        }

        public override string GetHostDomain(Connection connection)
        {
            return connection.Credentials.Domain ?? string.Empty;
        }

        public override void SetHostDomain(Connection connection, string domain)
        {
            connection.Credentials.Domain = domain;
        }

        /// <summary>
        /// The resolve mode is ignored: the stored password is returned as it is.
        /// </summary>
        public override string GetHostPassword(Connection connection, CredentialResolveMode resolveMode = CredentialResolveMode.Partial)
        {
            return connection.Credentials.Password ?? string.Empty;
        }

        public override bool SetHostPassword(Connection connection, string password)
        {
            connection.Credentials.Password = password;
            // Reports success every time, as nothing is checked.
            return true;
        }

        public override OTPInfo GetHostOTP(Connection connection)
        {
            var credentials = connection.Credentials;

            // No key means no one-time password, so null comes back even when the other OTP fields
            // hold values.
            if (string.IsNullOrEmpty(credentials.OTPKey))
            {
                return null;
            }

            return new OTPInfo
            {
                Key = credentials.OTPKey,
                TimeStep = credentials.OTPTimeStep,
                CodeSize = credentials.OTPCodeSize,
                HashAlgorithm = credentials.OTPHashAlgorithm,
                QRCodeAccountName = credentials.OTPQRCodeAccountName,
                QRCodeApplicationName = credentials.OTPQRCodeApplicationName
            };
        }

        public override void SetHostOTP(Connection connection, OTPInfo otpInfo)
        {
            var credentials = connection.Credentials;
            credentials.OTPKey = otpInfo?.Key;
            // A null otpInfo clears the key and both names and puts back the defaults: time step
            // 30, six digits, SHA1.
            credentials.OTPTimeStep = otpInfo?.TimeStep ?? 30;
            credentials.OTPCodeSize = otpInfo?.CodeSize ?? OTPCodeSize.Six;
            credentials.OTPHashAlgorithm = otpInfo?.HashAlgorithm ?? OTPHashAlgorithm.SHA1;
            credentials.OTPQRCodeAccountName = otpInfo?.QRCodeAccountName;
            credentials.OTPQRCodeApplicationName = otpInfo?.QRCodeApplicationName;
        }
    }
}
