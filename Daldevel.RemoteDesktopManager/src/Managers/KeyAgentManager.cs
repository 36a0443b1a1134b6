/*
 * Wraps the DAgent key agent: it starts and stops the agent, adds private keys from files or text,
 * removes them, and keeps a list of loaded key file names in the option extension so they can be
 * added again on the next start. LoadConnection resolves a connection to a DataPrivateKey and
 * passes it to AddKeyFromFile or AddKeyFromText, which turn DAgent completion codes into user
 * messages and a bool result. StartAgent subscribes the password prompt and log handlers and
 * starts the agent. It then loads the auto-load credentials from the shared vault, from the user
 * vault when one is supported, and from the personal key and credential entries, and finally
 * re-adds the saved key files. The methods that add or remove agent keys return early when the
 * agent isn't running.
 */
using System;
using System.Collections.Generic;

using Daldevel.Protocols;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Converters;
using Daldevel.RemoteDesktopManager.Data;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Holds no state of its own: agent state lives in DAgent and the saved file list in
    /// OptionManager.OptionExtension.
    /// </summary>
    public static class KeyAgentManager
    {
        /// <summary>
        /// Read on every call, so it reflects DAgent right after StartAgent or StopAgent.
        /// </summary>
        public static bool IsRunning => DAgent.IsRunning;

        /// <summary>
        /// Returns true only when DAgent reports Success, and saveToOptions then records the file
        /// name so StartAgent adds it again. isSilent hides the unsupported, duplicate and
        /// other-failure messages, but not the password message or an exception's message.
        /// </summary>
        public static bool AddKeyFromFile(string fileName, bool saveToOptions, string password, bool isSilent)
        {
            if (!IsRunning) 
                return false;

            // A missing file returns false with no message, even when not silent.
            if (!System.IO.File.Exists(fileName))
                return false;

            try
            {
                SecretString passwordData = null;
                // A null or empty password is sent as null rather than as an empty secret.
                if (!string.IsNullOrEmpty(password))
                    passwordData = SecretStringUtils.FromString(password);

                CompletionCode code = DAgent.AddKeyFromFile(fileName, passwordData);
                switch (code)
                {
                    case CompletionCode.Success:
                        break;
                    // Both password codes share one message; nothing is retried here and the
                    // caller gets false.
                    case CompletionCode.InvalidPassword:
                    case CompletionCode.NeedsPassword:
                        UIManager.ShowErrorMessage(Properties.MsgResources.TheEnteredPasswordIsInvalid);
                        return false;
                    case CompletionCode.Unsupported:
                        LogManager.LogDebug("Unable to add the key: " + code, DebugLevel.Error);
                        if (!isSilent)
                            UIManager.ShowErrorMessage(Properties.MsgResources.ThePrivateKeyFormatIsNotSupportedByTheKeyAgent);

                        return false;
                    case CompletionCode.DuplicatedKey:
                        LogManager.LogDebug("Unable to add the key: " + code, DebugLevel.Error);
                        if (!isSilent)
                            UIManager.ShowErrorMessage(Properties.MsgResources.ThePrivateKeyIsAlreadyAddedToTheKeyAgent);
                        return false;
                    default:
                        LogManager.LogDebug("Unable to add the key: " + code, DebugLevel.Error);
                        if (!isSilent)
                            UIManager.ShowErrorMessage(Properties.MsgResources.UnableToAddThePrivateKeyPleaseCheckTheLogs);
                        return false;
                }

                // Only reached on Success, since every other case returns from the switch.
                if (saveToOptions)
                    SaveKeyFileToOptions(fileName);
            }
            catch (Exception ex)
            {
                // On an exception the file name is dropped from the saved list, so that file is
                // not added again on the next start; this runs even when saveToOptions is false.
                RemoveKeyFileFromOptions(fileName);
                LogManager.LogSilentError(ex);
                UIManager.ShowErrorMessage(ex.Message);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Uses the same code-to-message handling as AddKeyFromFile but has no isSilent, so every
        /// failure shows a message. Nothing is saved to options, since there is no file to re-add.
        /// name labels the key in the agent.
        /// </summary>
        public static bool AddKeyFromText(string data, string name, string password)
        {
            if (!IsRunning)
                return false;

            if (string.IsNullOrEmpty(data))
                return false;

            try
            {
                SecretString passwordData = null;
                if (!string.IsNullOrEmpty(password))
                    passwordData = SecretStringUtils.FromString(password);

                CompletionCode code = DAgent.AddKeyFromText(data, name, passwordData);
                switch (code)
                {
                    case CompletionCode.Success:
                        break;
                    case CompletionCode.InvalidPassword:
                    case CompletionCode.NeedsPassword:
                        UIManager.ShowErrorMessage(Properties.MsgResources.TheEnteredPasswordIsInvalid);
                        return false;
                    case CompletionCode.Unsupported:
                        UIManager.ShowErrorMessage(Properties.MsgResources.ThePrivateKeyFormatIsNotSupportedByTheKeyAgent);
                        return false;
                    case CompletionCode.DuplicatedKey:
                        UIManager.ShowErrorMessage(Properties.MsgResources.ThePrivateKeyIsAlreadyAddedToTheKeyAgent);
                        return false;
                    default:
                        LogManager.LogSilentError("Unable to add the key: " + code);
                        UIManager.ShowErrorMessage(Properties.MsgResources.UnableToAddThePrivateKeyPleaseCheckTheLogs);
                        return false;
                }
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);
                UIManager.ShowErrorMessage(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the agent's list directly, with no IsRunning check here.
        /// </summary>
        public static DAgent.Key[] GetAllKeys() => DAgent.GetKeyList();

        /// <summary>
        /// Resolves the private key behind connection and adds it to the agent. Returns false when
        /// no key is found or its data can't be used. File keys are added silently and without
        /// saving to options; text keys get AddKeyFromText's messages.
        /// </summary>
        public static bool LoadConnection(ConnectionEngine engine, Connection connection, bool isSilent = true)
        {
            if (connection is null)
                return false;

            EngineCurrencyManager.AssertNotNull(ref engine);

            // Variables are applied and sensitive values resolved on tmp, which supplies the key
            // data, passphrase and name used below.
            Connection tmp = VariableManager.ApplyVariables(engine, connection);
            ActionManager.ResolveSensitivesAndPasswords(engine, tmp);

            DataPrivateKey key;
            // An SSH key entry holds the key itself. Any other type points to a private key entry
            // through its terminal's PrivateKeyType; Find locates that entry and ResolvePrivateKey
            // resolves it against tmp.
            if (tmp.ConnectionType == ConnectionType.SSHKey)
            {
                key = ConnectionTypeManager.GetPrivateKey(engine, tmp, true);
            }
            else
            {
                (ConnectionEngine keyEngine, Connection keyConnection) = PrivateKeyManager.Find(engine, connection, connection.Terminal.PrivateKeyType);
                key = PrivateKeyManager.ResolvePrivateKey(keyEngine, keyConnection, tmp, CredentialRepositoryDestination.ResolveConnection);
            }

            if (key is null)
                return false;

            // A file name takes precedence over inline data: a key with both a file name and text
            // data is loaded from the file only.
            if (!string.IsNullOrEmpty(key.PrivateKeyFileName))
                return AddKeyFromFile(key.PrivateKeyFileName, false, key.PrivateKeyPassPhrase, true);

            // Without a file, only a Text key with non-empty data can be added.
            if (key.PrivateKeyType != PrivateKeyType.Text)
                return false;

            if (string.IsNullOrEmpty(key.PrivateKeyData))
                return false;

            return AddKeyFromText(key.PrivateKeyData, tmp.Name, key.PrivateKeyPassPhrase);
        }

        /// <summary>
        /// Clears the whole saved list and persists it; keys already in the agent are untouched.
        /// </summary>
        public static void RemoveAllKeyFilesFromOptions()
        {
            OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFiles.Clear();
            OptionManager.SaveOptionExtension();
        }

        /// <summary>
        /// Empties the agent and the saved list together, so nothing is added again on the next
        /// start.
        /// </summary>
        public static void RemoveAllKeys()
        {
            if (!IsRunning)
                return;

            DAgent.RemoveAllKeys();
            RemoveAllKeyFilesFromOptions();
        }

        /// <summary>
        /// Removes the key and drops its Path from the saved list so that StartAgent won't reload
        /// it.
        /// </summary>
        public static void RemoveKey(DAgent.Key sshKey)
        {
            if (!IsRunning)
                return;

            DAgent.RemoveKey(sshKey);
            RemoveKeyFileFromOptions(sshKey.Path);
        }

        public static void RemoveKeyFileFromOptions(string fileName)
        {
            OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFiles.Remove(fileName);
            OptionManager.SaveOptionExtension();
        }

        /// <summary>
        /// Each key goes through RemoveKey, which saves the options once per key.
        /// </summary>
        public static void RemoveKeys(DAgent.Key[] sshKeys)
        {
            if (!IsRunning)
                return;

            foreach (DAgent.Key key in sshKeys)
                RemoveKey(key);
        }

        /// <summary>
        /// Removing before adding keeps a repeated save from storing the same name twice; the
        /// options are then written at once.
        /// </summary>
        public static void SaveKeyFileToOptions(string fileName)
        {
            OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFiles.Remove(fileName);
            OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFiles.Add(fileName);
            OptionManager.SaveOptionExtension();
        }

        /// <summary>
        /// Must run before keys can be added, since the add methods return false while the agent is
        /// stopped.
        /// </summary>
        public static void StartAgent(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            try
            {
                DAgent.Create();
                // Unsubscribing first means that calling StartAgent again never attaches a handler
                // twice.
                DAgent.NeedKeyPassword -= NeedKeyPassword;
                DAgent.NeedKeyPassword += NeedKeyPassword;
                DAgent.Log -= KeyAgentLog;
                DAgent.Log += KeyAgentLog;
                DAgent.Start();

                // Start may leave the agent stopped. The message depends on whether the system
                // agent was to be connected to or a local one started, and the created agent is
                // released either way.
                if (!DAgent.IsRunning)
                {
                    if (DaldevelProtocols.SshAgentType == SshAgentType.System)
                        UIManager.ShowErrorMessage(Properties.MsgResources.UnableToConnectToTheKeyAgent);
                    else
                        UIManager.ShowErrorMessage(Properties.MsgResources.UnableToStartTheKeyAgent);
                    DAgent.Release();
                    return;
                }

                // Only SSH key entries with private key credentials flagged for automatic loading
                // are added, each through LoadConnection with its own engine and the silent
                // default.
                void Load(ConnectionEngine connectionEngine, Connection[] connections)
                {
                    foreach (Connection connection in connections)
                    {
                        if (connection.ConnectionType == ConnectionType.SSHKey &&
                            connection.Credentials.CredentialType == CredentialResolverConnectionType.PrivateKey &&
                            connection.Credentials.PrivateKeyAutomaticallyLoadToKeyAgent)
                        {
                            LoadConnection(connectionEngine, connection);
                        }
                    }
                }

                Connection[] list = engine.SharedEngine.Credentials;
                if (!Utils.ArrayUtils.IsNullOrEmpty(list))
                    Load(engine.SharedEngine, list);

                // The user vault is read only when the context supports one.
                if (engine.Context.IsUserVaultSupported)
                {
                    list = engine.UserEngine.Credentials;
                    if (!Utils.ArrayUtils.IsNullOrEmpty(list))
                        Load(engine.UserEngine, list);
                }

                // The personal private key and personal credentials entries are checked too, using
                // engine itself rather than a vault engine; null means the entry does not exist.
                Connection personalKey = TemplateManager.CreateMyPersonalPrivateKey(engine, false);
                if (personalKey != null)
                    Load(engine, [personalKey]);

                Connection personalCredentials = TemplateManager.CreateMyPersonalCredentials(engine, false);
                if (personalCredentials != null)
                    Load(engine, [personalCredentials]);

                // Fallback to keys previously added to the key agent but not supported by the credentials "automatically load to key agent"
                string[] keyFiles = OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFilesArray;
                // Each saved file is added again silently, with no password and saveToOptions
                // false, so the saved list keeps its order. Files already loaded above come back
                // as duplicates, and their message is hidden because the call is silent.
                foreach (string keyFile in keyFiles)
                    AddKeyFromFile(keyFile, false, null, true);
            }
            catch (Exception ex)
            {
                // Any failure during start, including one while loading keys, stops and releases
                // the agent and shows the exception text.
                DAgent.Stop();
                DAgent.Release();
                LogManager.LogSilentError(ex);
                UIManager.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Clears the keys from the agent before stopping it but, unlike RemoveAllKeys, keeps the
        /// saved file list, so StartAgent adds those files again next time.
        /// </summary>
        public static void StopAgent()
        {
            if (!IsRunning)
                return;

            DAgent.RemoveAllKeys();
            DAgent.Stop();
            DAgent.Release();
        }

        /// <summary>
        /// Key-use notices go to their own log; every other log type is written as a debug entry at
        /// error level.
        /// </summary>
        private static void KeyAgentLog(object sender, LogType type, string message)
        {
            if (type == LogType.KeyUsed)
            {
                LogManager.LogKeyAgentKeyUsed(message);
            }
            else
            {
                LogManager.LogDebug("KeyAgentLog " + type + ": " + message, DebugLevel.Error);
            }
        }

        /// <summary>
        /// Handles the agent's password request. The prompt names the key path, or keyinfo when
        /// there is no path, and an empty answer returns null.
        /// </summary>
        private static SecretString NeedKeyPassword(string keypath, string keyinfo)
        {
            string value = Kernel.UIService.ShowKeyAgentKeyPassword(string.IsNullOrEmpty(keypath) ? keyinfo : keypath);
            if (string.IsNullOrEmpty(value)) 
                return null;

            return SecretStringUtils.FromString(value);
        }
    }
}
