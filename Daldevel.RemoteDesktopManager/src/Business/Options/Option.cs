/*
 * Holds the serialized forms of secrets in the options: an offline password, three two-factor
 * values, per-user refresh tokens and the data source list. Each Encrypted* property is the
 * XML-facing twin of a plain value. Its getter wraps the plain value with Key() and, when
 * ApplicationPasswordEncrypt is on and UnsafeAdvancedEncryptionManager.Masterkey is set, adds a
 * second layer keyed by that master key; its setter removes the layers in reverse order. When
 * application-password encryption is on but ApplicationPassword is still null, or unwrapping
 * fails, the raw stored string is parked in the matching *Plain property and returned unchanged on
 * the next save. Refresh tokens are kept as "user||token" strings, either master-key encrypted or
 * plain Base64, chosen by ApplicationPasswordEncrypt and EncryptionInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Serialization;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Utils;
using Daldevel.Utils.Types;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public partial class Option : IOption
    {
        [XmlIgnore]
        public SecureString OfflinePassword
        {
            get => string.IsNullOrEmpty(OfflineSafePassword) ? StringUtils.ToSecureString(string.Empty) : StringUtils.ToSecureString(UnsafeEncryptionManager.Deobfuscate(OfflineSafePassword, Key()));
            set
            {
                if (string.IsNullOrEmpty(StringUtils.FromSecureString(value)))
                {
                    OfflineSafePassword = string.Empty;
                }
                else
                {
                    OfflineSafePassword = UnsafeEncryptionManager.Obfuscate(StringUtils.FromSecureString(value), Key());
                }
            }
        }

        /// <summary>
        /// Keeps the serialized Duo value exactly as read while it cannot be decrypted, so the
        /// getter can write it back unchanged.
        /// </summary>
        [XmlIgnore]
        public string EncryptedTwoFactorDuoPlain { get; set; }

        [DefaultValue("")]
        public string EncryptedTwoFactorDuo
        {
            get
            {
                // When application-password encryption is on but no password is set yet, the
                // parked raw text is returned. Re-encrypting TwoFactorDuo here would overwrite the
                // stored value with one that was never filled from it.
                if (ApplicationPasswordEncrypt && ApplicationPassword == null)
                {
                    return this.EncryptedTwoFactorDuoPlain;
                }

                try
                {
                    // The inner layer always uses Key(), and the optional master-key layer wraps
                    // this Base64 result. The setter must therefore peel the layers in the
                    // opposite order and pass the same 10000 argument.
                    string encryptedContent = Managed.EncryptWithPasswordAsBase64String(this.TwoFactorDuo, Key(), 10000);

                    if (ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        return Managed.EncryptWithPasswordAsBase64String(encryptedContent, Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10000);
                    }

                    return encryptedContent;
                }
                catch (DaldevelCryptoException ex)
                {
                    // A crypto failure falls back to the parked raw value rather than throwing in
                    // the middle of serialization.
                    LogManager.LogDebug(ex);
                    return this.EncryptedTwoFactorDuoPlain;
                }
            }
            set
            {
                // Empty input leaves both TwoFactorDuo and the parked value untouched, which
                // matches the [DefaultValue("")] case where nothing was written.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                if (ApplicationPasswordEncrypt && ApplicationPassword == null)
                {
                    // Parked until the application password is known; the getter hands it back
                    // unchanged in the meantime.
                    this.EncryptedTwoFactorDuoPlain = value;
                    return;
                }

                string decryptedContent = value;

                try
                {
                    // The outer master-key layer comes off first, then the Key() layer, reversing
                    // the getter. Example: stored M(K(x)) decrypts with the master key to K(x),
                    // then with Key() to x.
                    if (ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        decryptedContent = Managed.DecryptWithPasswordAsUtf8String(value, Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10000);
                    }

                    decryptedContent = Managed.DecryptWithPasswordAsUtf8String(decryptedContent, Key(), 10000);
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                    // On failure TwoFactorDuo keeps its previous value and the input is parked, so
                    // it round-trips on the next save.
                    this.EncryptedTwoFactorDuoPlain = value;
                    return;
                }

                this.TwoFactorDuo = decryptedContent;
            }
        }

        /// <summary>
        /// Plays the same parking role as EncryptedTwoFactorDuoPlain, for the Google Authenticator
        /// value.
        /// </summary>
        [XmlIgnore]
        public string EncryptedTwoFactorGoogleAuthenticatorPlain
        {
            get;
            set;
        }

        [DefaultValue("")]
        public string EncryptedTwoFactorGoogleAuthenticator
        {
            // Uses the same two-layer wrapping as EncryptedTwoFactorDuo, applied to
            // TwoFactorGoogleAuthenticator. Keep the three copies of this logic in step when
            // changing one.
            get
            {
                if (ApplicationPasswordEncrypt && ApplicationPassword == null)
                {
                    return this.EncryptedTwoFactorGoogleAuthenticatorPlain;
                }

                try
                {
                    string encryptedContent = Managed.EncryptWithPasswordAsBase64String(this.TwoFactorGoogleAuthenticator, Key(), 10000);

                    if (ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        return Managed.EncryptWithPasswordAsBase64String(encryptedContent, Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10000);
                    }

                    return encryptedContent;
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                    return this.EncryptedTwoFactorGoogleAuthenticatorPlain;
                }
            }
            // Unwraps the master-key layer and then the Key() layer. The input is parked instead
            // when no application password is set yet or when decryption fails.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                if (ApplicationPasswordEncrypt && ApplicationPassword == null)
                {
                    this.EncryptedTwoFactorGoogleAuthenticatorPlain = value;
                    return;
                }

                string decryptedContent = value;

                try
                {
                    if (ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        decryptedContent = Managed.DecryptWithPasswordAsUtf8String(value, Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10000);
                    }

                    decryptedContent = Managed.DecryptWithPasswordAsUtf8String(decryptedContent, Key(), 10000);
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                    this.EncryptedTwoFactorGoogleAuthenticatorPlain = value;
                    return;
                }

                this.TwoFactorGoogleAuthenticator = decryptedContent;
            }
        }

        /// <summary>
        /// Plays the same parking role as EncryptedTwoFactorDuoPlain, for the YubiKey value.
        /// </summary>
        [XmlIgnore]
        public string EncryptedTwoFactorYubiKeyPlain
        {
            get;
            set;
        }

        [DefaultValue("")]
        public string EncryptedTwoFactorYubiKey
        {
            // Uses the same two-layer wrapping as EncryptedTwoFactorDuo, applied to
            // TwoFactorYubiKey.
            get
            {
                if (ApplicationPasswordEncrypt && ApplicationPassword == null)
                {
                    return this.EncryptedTwoFactorYubiKeyPlain;
                }

                try
                {
                    string encryptedContent = Managed.EncryptWithPasswordAsBase64String(this.TwoFactorYubiKey, Key(), 10000);

                    if (ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        return Managed.EncryptWithPasswordAsBase64String(encryptedContent, Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10000);
                    }

                    return encryptedContent;
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                    return this.EncryptedTwoFactorYubiKeyPlain;
                }
            }
            // Peels the layers in reverse order, like the other two-factor setters, and parks the
            // input on failure.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                if (ApplicationPasswordEncrypt && ApplicationPassword == null)
                {
                    this.EncryptedTwoFactorYubiKeyPlain = value;
                    return;
                }

                string decryptedContent = value;

                try
                {
                    if (ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        decryptedContent = Managed.DecryptWithPasswordAsUtf8String(value, Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10000);
                    }

                    decryptedContent = Managed.DecryptWithPasswordAsUtf8String(decryptedContent, Key(), 10000);
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                    this.EncryptedTwoFactorYubiKeyPlain = value;
                    return;
                }

                this.TwoFactorYubiKey = decryptedContent;
            }
        }

        /// <summary>
        /// Serves as the serialization view over lucidRefreshTokens. The getter copies the list to
        /// an array, and the setter replaces the whole list. Entries are stored in whatever encoded
        /// form they arrive in.
        /// </summary>
        public string[] LucidRefreshTokenArray
        {
            get => lucidRefreshTokens.ToArray();
            set
            {
                lucidRefreshTokens.Clear();
                // A null array simply leaves the list empty.
                if (value == null)
                {
                    return;
                }

                foreach (var token in value)
                {
                    lucidRefreshTokens.Add(token);
                }
            }
        }

        [DefaultValue(OfflineSecurity.Medium)]
        public OfflineSecurity OfflineSecurity { get; set; }

        /// <summary>
        /// XmlSerializer calls this by naming convention. Data sources are left out after
        /// ExcludeDataSources() or when there are none.
        /// </summary>
        public bool ShouldSerializeEncryptedDataSources()
        {
            return !this.excludeDataSources && !ArrayUtils.IsNullOrEmpty(this.EncryptedDataSources);
        }

        public bool ShouldSerializeLucidRefreshTokenArray()
        {
            // Tokens are written only when there are some and KeepDaldevelAccountLoggedIn is set;
            // otherwise they are left out of the saved output.
            return !ArrayUtils.IsNullOrEmpty(this.LucidRefreshTokenArray) && this.KeepDaldevelAccountLoggedIn;
        }

        /// <summary>
        /// Replaces the first entry whose user matches, ignoring case, or appends a new one. In
        /// plain mode the call ("Bob", "abc") stores the Base64 of UTF-8 "Bob||abc". Empty user or
        /// token is ignored.
        /// </summary>
        public void AddLucidRefreshToken(string user, string refreshtoken)
        {
            if(string.IsNullOrEmpty(user) || string.IsNullOrEmpty(refreshtoken))
            {
                return;
            }

            bool existing = false;
            for (int i = 0; i < lucidRefreshTokens.Count; i++)
            {
                try
                {
                    string decrypted;
                    // An entry that will not decrypt with the current master key is skipped, not
                    // removed.
                    if (ApplicationPasswordEncrypt && EncryptionInfo != null)
                    {
                        try
                        {
                            decrypted = Managed.DecryptWithKeyAsUtf8String(lucidRefreshTokens[i], UnsafeAdvancedEncryptionManager.Masterkey);
                        }
                        catch (Exception ex)
                        {
                            LogManager.LogDebug(ex);
                            continue;
                        }
                    }
                    else
                    {
                        decrypted = Encoding.UTF8.GetString(lucidRefreshTokens[i].DecodeBase64());
                    }
                    var parts = decrypted.Split(new[] { "||" }, StringSplitOptions.None);

                    // The match ignores case, so "bob" replaces an entry stored for "Bob", and the
                    // stored name takes the new casing.
                    if (parts[0].ToLowerInvariant() != user.ToLowerInvariant())
                    {
                        continue;
                    }

                    if (ApplicationPasswordEncrypt && EncryptionInfo != null)
                    {
                        try
                        {
                            // If re-encrypting fails, the old entry stays but existing is still
                            // set, so no duplicate entry is appended.
                            lucidRefreshTokens[i] = Managed.EncryptWithKeyAsBase64String(user + "||" + refreshtoken, UnsafeAdvancedEncryptionManager.Masterkey);
                        }
                        catch (Exception ex)
                        {
                            LogManager.LogDebug(ex);
                        }
                    }
                    else
                    {
                        lucidRefreshTokens[i] = Encoding.UTF8.GetBytes(user + "||" + refreshtoken).EncodeBase64();
                    }


                    existing = true;
                    break;
                }
                catch (Exception ex)
                {
                    // A malformed entry, such as invalid Base64, is skipped here; only the readers
                    // remove bad entries.
                    LogManager.LogDebug(ex);
                    continue;
                }
            }
            if (!existing)
            {
                if (ApplicationPasswordEncrypt && EncryptionInfo != null)
                {
                    try
                    {
                        // If encryption fails, the token is not added and no error reaches the
                        // caller.
                        lucidRefreshTokens.Add(Managed.EncryptWithKeyAsBase64String(user + "||" + refreshtoken, UnsafeAdvancedEncryptionManager.Masterkey));
                    }
                    catch (Exception ex)
                    {
                        LogManager.LogDebug(ex);
                    }
                }
                else
                {
                    lucidRefreshTokens.Add(Encoding.UTF8.GetBytes(user + "||" + refreshtoken).EncodeBase64());
                }
            }
        }

        /// <summary>
        /// Searches from the end, so among duplicate users the last entry wins. Returns the second
        /// field of the "||" split, or an empty string when user is empty or nothing matches.
        /// </summary>
        public string GetLucidRefreshToken(string user)
        {
            if (string.IsNullOrEmpty(user))
            {
                return string.Empty;
            }

            for (var i = lucidRefreshTokens.Count - 1; i >= 0; i--)
            {
                try
                {
                    string decrypted;

                    if (ApplicationPasswordEncrypt && EncryptionInfo != null)
                    {
                        try
                        {
                            // An entry that will not decrypt with the master key is skipped but
                            // kept in the list.
                            decrypted = Managed.DecryptWithKeyAsUtf8String(lucidRefreshTokens[i], UnsafeAdvancedEncryptionManager.Masterkey);
                        }
                        catch (Exception ex)
                        {
                            LogManager.LogDebug(ex);
                            continue;
                        }

                    }
                    else
                    {
                        decrypted = Encoding.UTF8.GetString(lucidRefreshTokens[i].DecodeBase64());
                    }

                    var parts = decrypted.Split(new[] { "||" }, StringSplitOptions.None);

                    if (parts[0].ToLowerInvariant() != user.ToLowerInvariant())
                    {
                        continue;
                    }
                    return parts[1];
                }
                catch (Exception ex)
                {
                    LogManager.LogDebug(ex);
                    // Any other failure deletes the entry, for example a plain entry that is not
                    // valid Base64 or has no "||" so that parts[1] throws. Looping backwards keeps
                    // the remaining indices valid after RemoveAt.
                    lucidRefreshTokens.RemoveAt(i);
                    continue;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Collects the token field of every entry regardless of user, newest first because the
        /// loop runs backwards.
        /// </summary>
        public List<string> GetAllLucidRefreshTokens()
        {
            var tokens = new List<string>();
            for (int i = lucidRefreshTokens.Count - 1; i >= 0; i--)
            {
                try
                {
                    var token = string.Empty;
                    if (ApplicationPasswordEncrypt && EncryptionInfo != null)
                    {
                        try
                        {
                            // With a null master key, token stays empty, so the entry is neither
                            // added nor removed.
                            if (UnsafeAdvancedEncryptionManager.Masterkey != null && lucidRefreshTokens[i] != null)
                            {
                                token = Managed.DecryptWithKeyAsUtf8String(lucidRefreshTokens[i], UnsafeAdvancedEncryptionManager.Masterkey).Split(new[] { "||" }, StringSplitOptions.None)[1];
                            }

                        }
                        catch (Exception ex)
                        {
                            LogManager.LogDebug(ex);
                            continue;
                        }
                    }
                    else
                    {
                        // In plain mode a malformed entry throws here and is removed by the outer
                        // catch.
                        token = Encoding.UTF8.GetString(lucidRefreshTokens[i].DecodeBase64()).Split(new[] { "||" }, StringSplitOptions.None)[1];
                    }

                    if (!string.IsNullOrEmpty(token))
                    {
                        tokens.Add(token);
                    }
                }
                catch(Exception ex)
                {
                    LogManager.LogDebug(ex);
                    lucidRefreshTokens.RemoveAt(i);
                }
            }

            return tokens;
        }

        /// <summary>
        /// Sets the flag that ShouldSerializeEncryptedDataSources checks, and drops the cached
        /// array and parked encrypted text along with the list. Unlike DataSourceListClear, it logs
        /// no data source off.
        /// </summary>
        public void ExcludeDataSources()
        {
            this.excludeDataSources = true;
            this.dataSourceList.Clear();
            this.dataSourceArray = null;
            this.EncryptedDataSourcesPlain = null;
        }

        public void DataSourceListAdd(BaseConnectionDataSource dataSource)
        {
            this.dataSourceList.Add(dataSource);
            // Clears dataSourceArray so it no longer reflects the old contents of the list. Every
            // change to dataSourceList here does the same.
            this.dataSourceArray = null;
        }

        public void DataSourceListClear()
        {
            // Every data source but the ExcludeCurrentDataSource placeholder is logged off before the
            // list is cleared. A failure in one Logoff does not stop the others.
            foreach (var dataSource in this.dataSourceList.Where(d => d.DataSourceType != DataSourceType.ExcludeCurrentDataSource))
            {
                try
                {
                    dataSource.Logoff();
                }
                catch
                {
                    //ignored
                }
            }

            // The list is cleared even when a Logoff threw.
            this.dataSourceList.Clear();
            this.dataSourceArray = null;
        }

        [DefaultValue(false)]
        public bool UseZipCryptoCompression { get; set; }
    }
}
