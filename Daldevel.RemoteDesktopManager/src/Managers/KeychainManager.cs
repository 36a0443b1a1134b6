/*
 * Stores and reads macOS keychain generic passwords as strings, as bytes, or as XML-serialized
 * objects encrypted with a salt. It also looks up certificate identities by thumbprint through an
 * in-memory cache and shows the system identity chooser as a sheet. Every save tries to add a new
 * item and falls back to updating an existing one, through private helpers that log failed
 * keychain status codes. Encrypted objects are stored as the salt encrypted with the machine name,
 * then a separator, then the serialized payload encrypted with that salt; loading splits and
 * decrypts in that same order. Certificate selection keeps its panel delegate in a static field
 * between BeginSheet and the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using AppKit;
using Daldevel.NativeHelper;
using Daldevel.Utils;
using Daldevel.UtilsMac;
using Daldevel.UtilsMac.RemoteDesktopManager.Data;
using Foundation;
using ObjCRuntime;
using Security;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Static and shared by all callers; the certificate cache and the chooser delegate are its
    /// only state.
    /// </summary>
    public static class KeychainManager
    {
        /// <summary>
        /// Maps each thumbprint to its KeychainCertificate and is guarded by locking the table
        /// itself. Only found certificates are stored and none is removed. A thumbprint that was
        /// missing is looked up again on each call, while a found one is served from the cache from
        /// then on.
        /// </summary>
        private static readonly Hashtable certificateCache = new Hashtable();

        /// <summary>
        /// Native code holds the chooser's delegate only by its handle, so the open sheet's delegate
        /// is kept here until the next sheet replaces it.
        /// </summary>
        private static IdentityPanelDelegate systemListener;

        /// <summary>
        /// Deletes the generic password that matches both service and account. Returns false for
        /// any status other than Success, including when no such item exists.
        /// </summary>
        public static bool DeleteObjectFromKeychain(string serviceName, string accountName)
        {
            SecRecord query = new SecRecord(SecKind.GenericPassword)
            {
                Service = serviceName,
                Account = accountName
            };

            SecStatusCode result = SecKeyChain.Remove(query);
            return result == SecStatusCode.Success;
        }

        /// <summary>
        /// Lookup and insert happen under one lock, so two threads asking for the same thumbprint
        /// don't both query the keychain.
        /// </summary>
        public static KeychainCertificate FindCertificate(string thumbprint)
        {
            lock (certificateCache)
            {
                if (certificateCache.ContainsKey(thumbprint))
                    return certificateCache[thumbprint] as KeychainCertificate;

                KeychainCertificate certificate = KeychainHelper.GetCertificatePrivateKeyPair(thumbprint);
                if (certificate != null)
                    certificateCache[thumbprint] = certificate;

                return certificate;
            }
        }

        /// <summary>
        /// A null or empty thumbprint returns false without touching the cache.
        /// </summary>
        public static bool IsCertificateHasPrivateKey(string thumbprint)
        {
            if (string.IsNullOrEmpty(thumbprint))
                return false;

            KeychainCertificate certificate = FindCertificate(thumbprint);
            return certificate != null && certificate.PrivateKey != null;
        }

        public static bool IsValidateCertificate(string thumbprint)
        {
            if (string.IsNullOrEmpty(thumbprint))
                return false;

            return FindCertificate(thumbprint) != null;
        }

        /// <summary>
        /// Empty names throw. A missing item or any other keychain failure returns null after the
        /// error is logged.
        /// </summary>
        public static byte[] LoadByteArrayFromKeychain(string serviceName, string accountName)
        {
            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException(nameof(serviceName));

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException(nameof(accountName));

            if (!GetGenericPassword(serviceName, accountName, out byte[] objToLoad))
                return null;

            return objToLoad;
        }

        /// <summary>
        /// Reverses SaveObjectToEncryptedKeychainPassword and returns default(T) when the item
        /// can't be read. machineName defaults to Environment.MachineName and must match the name
        /// the salt was encrypted with.
        /// </summary>
        public static T LoadObjectFromEncryptedKeychainPassword<T>(string serviceName, string accountName, string machineName = null)
        {
            XmlSerializer serializer = SerializationManager.GetSerializer(typeof(T));
            if (!GetGenericPassword(serviceName, accountName, out string objToLoad))
                return default(T);

            // With no separator, indexOfSplit is -1: the salt stays empty and Substring(0) below
            // keeps the whole value as the payload.
            int indexOfSplit = objToLoad.IndexOf(UnsafeEncryptionManager.Separator, StringComparison.Ordinal);
            string salt = string.Empty;

            if (indexOfSplit > -1)
            {
                if (string.IsNullOrEmpty(machineName))
                    machineName = Environment.MachineName;

                // The prefix before the separator is the salt, itself encrypted with the machine
                // name as its salt.
                salt = UnsafeEncryptionManager.DecryptWithSalt(objToLoad.Substring(0, indexOfSplit), UnsafeEncryptionManager.GetKey(), machineName);
            }

            objToLoad = objToLoad.Substring(indexOfSplit + 1);
            objToLoad = UnsafeEncryptionManager.DecryptWithSalt(objToLoad, UnsafeEncryptionManager.GetKey(), salt);

            // The decrypted payload is UTF-8 XML. DTDs are skipped instead of processed, and
            // characters that are invalid in XML don't fail the read.
            using (var roStream = new MemoryStream(Encoding.UTF8.GetBytes(objToLoad)))
            {
                XmlReader reader = XmlReader.Create(roStream, new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    CheckCharacters = false
                });

                T obj = (T)serializer.Deserialize(reader);
                // Runs the post-deserialization hook; when T doesn't implement
                // ISerializationEvents, the as cast passes null.
                UnsafeEncryptionManager.ExecuteAfterDeserialization(obj as ISerializationEvents);
                return obj;
            }
        }

        public static string LoadStringFromKeychain(string serviceName, string accountName)
        {
            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException(nameof(serviceName));

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException(nameof(accountName));

            if (GetGenericPassword(serviceName, accountName, out string objToLoad))
                return objToLoad;

            return null;
        }

        /// <summary>
        /// Empty names or null bytes throw. An empty array skips the add and goes straight to the
        /// update.
        /// </summary>
        public static bool SaveByteArrayToKeychain(string serviceName, string accountName, byte[] bytes)
        {
            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException(nameof(serviceName));

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException(nameof(accountName));

            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));

            // The add fails when the item already exists, so the update then overwrites it; the
            // failed add is logged before the update runs.
            if (!AddGenericPassword(serviceName, accountName, bytes) && !UpdateGenericPassword(serviceName, accountName, bytes))
                return false;

            return true;
        }

        /// <summary>
        /// The salt passes through CreateMachineSalt before the argument checks. Returns false when
        /// serialization gives an empty string or when neither the add nor the update succeeds.
        /// </summary>
        public static bool SaveObjectToEncryptedKeychainPassword(string serviceName, string accountName, object value, string salt)
        {
            salt = UnsafeEncryptionManager.CreateMachineSalt(salt);

            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException(nameof(serviceName));

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException(nameof(accountName));

            if (value == null)
                throw new ArgumentNullException(nameof(value));

            string xmlObject = SerializationManager.SaveObjectToString(value);
            if (string.IsNullOrEmpty(xmlObject))
                return false;

            // The payload is encrypted with the salt, then the salt with the machine name. The two
            // are joined as salt, separator, payload, which is the layout the load method splits.
            xmlObject = UnsafeEncryptionManager.EncryptWithSalt(xmlObject, UnsafeEncryptionManager.GetKey(), salt);

            string encryptedSaltMachineName = UnsafeEncryptionManager.EncryptWithSalt(salt, UnsafeEncryptionManager.GetKey(), Environment.MachineName);
            xmlObject = encryptedSaltMachineName + UnsafeEncryptionManager.Separator + xmlObject;

            if (!AddGenericPassword(serviceName, accountName, xmlObject) && !UpdateGenericPassword(serviceName, accountName, xmlObject))
                return false;

            return true;
        }

        /// <summary>
        /// An empty string reaches only the update, because AddGenericPassword rejects it, so it
        /// can replace an existing value but not create one.
        /// </summary>
        public static bool SaveStringToKeychain(string serviceName, string accountName, string value)
        {
            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException(nameof(serviceName));

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException(nameof(accountName));

            if (value == null)
                throw new ArgumentNullException(nameof(value));

            if (!AddGenericPassword(serviceName, accountName, value) && !UpdateGenericPassword(serviceName, accountName, value))
                return false;

            return true;
        }

        /// <summary>
        /// Returns without showing anything when the keychain has no identities, and
        /// completeHandler is then never called. Identities lacking a certificate or private key
        /// are left out, and the rest are sorted by friendly name.
        /// </summary>
        public static void SelectCertificate(NSWindow sheetHost, string title, Action<string> completeHandler)
        {
            NSArray allIdentities = KeychainHelper.AllIdentitites;
            if (allIdentities == null)
                return;

            // Identities are passed to native code as raw handles.
            NativeHandle[] identities = allIdentities.ToManagedArray<NSObject>().Select(handleValue => handleValue.Handle).ToArray();
            if (identities.Length == 0)
                return;

            Dictionary<NativeHandle, KeychainCertificate> identitiesWithKey = new Dictionary<NativeHandle, KeychainCertificate>();

            foreach (NativeHandle handle in identities)
            {
                KeychainCertificate certificate = KeychainCertificate.FromIdentity(handle);
                if (certificate == null || certificate.Certificate == null || certificate.PrivateKey == null)
                    continue;

                identitiesWithKey.Add(handle, certificate);
            }

            NativeHandle[] sortedIdentities = identitiesWithKey.OrderBy(pair => pair.Value.X509Certificate2.FriendlyName).Select(identity => identity.Key).ToArray();

            ChooseIdentityPanel panel = ChooseIdentityPanel.SharedChooseIdentityPanel;
            
            // Update available localization values.
            panel.AlternateButtonTitle = Properties.UIResources.lblCancel;

            // Stored in the static field before BeginSheet. The selector string must equal the
            // Export name on CreatePanelDidEnd for the callback to reach it.
            systemListener = new IdentityPanelDelegate(completeHandler);
            panel.BeginSheet(sheetHost, systemListener.Handle, new Selector("createPanelDidEnd:returnCode:contextInfo:"), IntPtr.Zero, NSArray.FromIntPtrs(sortedIdentities), title);
        }

        /// <summary>
        /// A null or empty string returns false without a keychain call; otherwise its UTF-8 bytes
        /// are added.
        /// </summary>
        private static bool AddGenericPassword(string serviceName, string accountName, string password)
        {
            if (string.IsNullOrEmpty(password))
                return false;

            return AddGenericPassword(serviceName, accountName, System.Text.Encoding.UTF8.GetBytes(password));
        }

        /// <summary>
        /// An empty argument returns false without logging. A keychain error, such as an item that
        /// already exists, is logged with its name and numeric code.
        /// </summary>
        private static bool AddGenericPassword(string serviceName, string accountName, byte[] password)
        {
            if (string.IsNullOrEmpty(serviceName) || string.IsNullOrEmpty(accountName) || Daldevel.Utils.ArrayUtils.IsNullOrEmpty(password))
                return false;

            SecStatusCode statusCode = SecKeyChain.AddGenericPassword(serviceName, accountName, password);
            if (statusCode == SecStatusCode.Success)
                return true;
            
            LogManager.LogError($"{nameof(KeychainManager)}.{nameof(AddGenericPassword)} failed: {statusCode} ({(int)statusCode})");
            return false;
        }

        /// <summary>
        /// Bytes are decoded as UTF-8, matching the encoding used by the string add.
        /// </summary>
        private static bool GetGenericPassword(string serviceName, string accountName, out string password)
        {
            if (GetGenericPassword(serviceName, accountName, out byte[] passwordBytes))
            {
                password = System.Text.Encoding.UTF8.GetString(passwordBytes);
                return true;
            }

            password = null;
            return false;
        }

        /// <summary>
        /// Every failure, including an item that doesn't exist, is logged as an error before
        /// returning false with a null result.
        /// </summary>
        private static bool GetGenericPassword(string serviceName, string accountName, out byte[] password)
        {
            SecStatusCode statusCode = SecKeyChain.FindGenericPassword(serviceName, accountName, out byte[] passwordData);
            if (statusCode == SecStatusCode.Success)
            {
                password = passwordData;
                return true;
            }

            password = null;
            LogManager.LogError($"{nameof(KeychainManager)}.{nameof(GetGenericPassword)} failed: {statusCode} ({(int)statusCode})");
            return false;
        }

        private static bool UpdateGenericPassword(string serviceName, string accountName, byte[] password)
        {
            return UpdateGenericPassword(serviceName, accountName, NSData.FromArray(password));
        }

        private static bool UpdateGenericPassword(string serviceName, string accountName, string password)
        {
            return UpdateGenericPassword(serviceName, accountName, NSData.FromString(password));
        }

        /// <summary>
        /// query selects the item by service and account; record carries the same keys plus the new
        /// data, which Update writes over the match.
        /// </summary>
        private static bool UpdateGenericPassword(string serviceName, string accountName, NSData password)
        {
            var query = new SecRecord(SecKind.GenericPassword)
            {
                Service = serviceName,
                Account = accountName,
            };

            var record = new SecRecord(SecKind.GenericPassword)
            {
                Service = serviceName,
                Account = accountName,
                ValueData = password
            };

            SecStatusCode statusCode = SecKeyChain.Update(query, record);
            if (statusCode == SecStatusCode.Success)
                return true;

            LogManager.LogError($"{nameof(KeychainManager)}.{nameof(UpdateGenericPassword)} failed: {statusCode} ({(int)statusCode})");
            return false;
        }

        /// <summary>
        /// Receives the chooser's end callback and reports the thumbprint of the chosen identity.
        /// </summary>
        private class IdentityPanelDelegate : NSObject
        {
            private Action<string> completeHandler;

            public IdentityPanelDelegate(Action<string> completeHandler)
            {
                this.completeHandler = completeHandler;
            }

            /// <summary>
            /// Only return code 1, the panel's OK response, reports a choice; any other code or a
            /// null handler does nothing. The identity is read back from the shared panel, and
            /// nothing is reported when it is zero or has no X509 certificate.
            /// </summary>
            [Export("createPanelDidEnd:returnCode:contextInfo:")]
            void CreatePanelDidEnd(NSWindow sheet, int returnCode, IntPtr contextInfo)
            {
                if (completeHandler == null || returnCode != 1)
                    return;

                ChooseIdentityPanel panel = ChooseIdentityPanel.SharedChooseIdentityPanel;
                if (panel.Identity != IntPtr.Zero)
                {
                    KeychainCertificate identityCertificate = KeychainCertificate.FromIdentity(panel.Identity);
                    if (identityCertificate.X509Certificate2 != null)
                        completeHandler(identityCertificate.X509Certificate2.Thumbprint);
                }
            }
        }
    }
}
