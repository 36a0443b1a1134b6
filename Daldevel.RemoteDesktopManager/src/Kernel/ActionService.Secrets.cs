using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The secrets of entries: the data source keeps them protected with its key, each marked with
    /// its kind (password or other sensitive value); resolving gives the values back.
    /// </summary>
    public static partial class ActionService
    {
        /// <summary>
        /// A secret kept in the data source is protected with the data source's key and starts with
        /// the marker of its kind; resolving it gives the value itself back.
        /// </summary>
        private const string PasswordMarker = "pwd:";
        private const string SensitiveMarker = "sen:";

        public static string ResolvePassword(ConnectionEngine engine, string value)
        {
            return Resolve(engine, value, PasswordMarker);
        }

        public static string ResolvePasswordHistory(ConnectionEngine engine, Connection connection, PasswordHistory passwordHistory)
        {
            return ResolvePassword(engine, passwordHistory?.Password);
        }

        /// <summary>
        /// Resolves the entry's other secrets in place: its one-time password keys and the
        /// passphrase of its private key.
        /// </summary>
        public static void ResolveSensitives(ConnectionEngine engine, Connection connectionToResolve)
        {
            if (connectionToResolve == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);
            CredentialsConnection credentials = connectionToResolve.Credentials;
            credentials.OTPKey = ResolveSensitive(engine, credentials.OTPKey);
            if (credentials.PrivateKey != null)
            {
                credentials.PrivateKey.Passphrase = ResolveSensitive(engine, credentials.PrivateKey.Passphrase);
            }

            foreach (OTPInfo otp in new[] { connectionToResolve.OTP, connectionToResolve.DataEntry.OTP }.Where(otp => otp != null))
            {
                otp.Key = ResolveSensitive(engine, otp.Key);
            }
        }

        public static string ResolveSensitive(ConnectionEngine engine, string value)
        {
            return Resolve(engine, value, SensitiveMarker);
        }

        public static string ResolveSensitiveHistory(ConnectionEngine engine, Connection connection, PasswordHistory passwordHistory)
        {
            return ResolveSensitive(engine, passwordHistory?.Password);
        }

        /// <summary>
        /// A value is resolved as the kind its marker tells.
        /// </summary>
        public static string ResolveSensitiveOrPasswordFromType(ConnectionEngine engine, string value)
        {
            return value != null && value.StartsWith(SensitiveMarker, StringComparison.Ordinal) ? ResolveSensitive(engine, value) : ResolvePassword(engine, value);
        }

        /// <summary>
        /// Resolves the protected passwords the entry keeps itself, in place.
        /// </summary>
        private static void ResolveStoredPasswords(ConnectionEngine engine, Connection connection)
        {
            connection.Password = ResolvePassword(engine, connection.Password);
            connection.Credentials.Password = ResolvePassword(engine, connection.Credentials.Password);
            connection.DataEntry.Password = ResolvePassword(engine, connection.DataEntry.Password);
            connection.MetaInformation.Password = ResolvePassword(engine, connection.MetaInformation.Password);
        }

        /// <summary>
        /// The entry as the data source keeps it: a copy whose secrets are protected.
        /// </summary>
        private static Connection Protect(ConnectionEngine engine, Connection connection)
        {
            Connection saved = connection.Copy();
            saved.Password = Protect(engine, saved.Password, PasswordMarker);
            saved.Credentials.Password = Protect(engine, saved.Credentials.Password, PasswordMarker);
            saved.DataEntry.Password = Protect(engine, saved.DataEntry.Password, PasswordMarker);
            saved.MetaInformation.Password = Protect(engine, saved.MetaInformation.Password, PasswordMarker);
            saved.Credentials.OTPKey = Protect(engine, saved.Credentials.OTPKey, SensitiveMarker);
            if (saved.Credentials.PrivateKey != null)
            {
                saved.Credentials.PrivateKey.Passphrase = Protect(engine, saved.Credentials.PrivateKey.Passphrase, SensitiveMarker);
            }

            foreach (OTPInfo otp in new[] { saved.OTP, saved.DataEntry.OTP }.Where(otp => otp != null))
            {
                otp.Key = Protect(engine, otp.Key, SensitiveMarker);
            }

            return saved;
        }

        private static string Protect(ConnectionEngine engine, string value, string marker)
        {
            return string.IsNullOrEmpty(value) || value.StartsWith(marker, StringComparison.Ordinal) ? value : marker + UnsafeEncryptionManager.Obfuscate(value, DataSourceKey(engine));
        }

        private static string Resolve(ConnectionEngine engine, string value, string marker)
        {
            if (value == null || !value.StartsWith(marker, StringComparison.Ordinal))
            {
                return value;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);
            return UnsafeEncryptionManager.Deobfuscate(value.Substring(marker.Length), DataSourceKey(engine));
        }

        private static string DataSourceKey(ConnectionEngine engine)
        {
            return engine.DataSource.ID.ToString();
        }
    }
}
