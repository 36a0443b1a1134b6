/*
 * Keeps one process-wide LastPass vault in static state: Init opens it from a connection's stored
 * LastPass credentials and stores it in the vault field, and TryGetItem, AccountList and
 * SelectLastPassEntry then read accounts from it. Opening the vault goes through GetVault, then
 * Process, which may prompt for a passphrase, then GetVaultUsingSession, which calls Vault.Open
 * with a device trust token and a nested LastPassUI. Vault.Open calls back into LastPassUI for any
 * second-factor step. Cancelling multi-factor becomes UserCancelConnectionException and reaches
 * the caller, while other failures show an error and leave the vault null.
 */
#nullable enable

using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Core;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

using PasswordManagerAccess.Common;
using PasswordManagerAccess.Duo;
using PasswordManagerAccess.LastPass;
using PasswordManagerAccess.LastPass.Ui;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Managers
{
	public static class LastPassManager
	{
		private const string DebugPrefix = "LastPassManager" + ".";

		#region Fields

		/// <summary>
		/// Vaults keyed by LastPass account name; entries are replaced on add and dropped by
		/// RemoveCachedVault when opening fails for that account.
		/// </summary>
		private static readonly Dictionary<string, Vault> vaultCache = new Dictionary<string, Vault>();

		/// <summary>
		/// The vault every lookup reads; it is set by Process on success and overwritten by Init
		/// with GetVault's result, so a failed Init leaves it null.
		/// </summary>
		private static Vault vault;

		#endregion Fields

		#region Properties

		public static bool IsInitialized => vault != null;

		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns null, not an empty sequence, before a vault has been opened, which
		/// SelectLastPassEntry uses to detect that loading failed.
		/// </summary>
		public static IEnumerable<Account> AccountList()
		{
			return vault?.Accounts;
		}

		/// <summary>
		/// Returns the device token stored for this username, creating and saving one on first use
		/// so later logins present the same device.
		/// </summary>
		public static string GetLastPassTrustToken(string username)
		{
			string token = OptionManager.OptionExtension.GetLastPassTwoFactorTrustToken(username);
			if (string.IsNullOrEmpty(token))
			{
				// Two GUIDs in "N" format give 64 hex characters; these are lowercased and cut to
				// the first 45.
				string deviceDescription = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
				deviceDescription = deviceDescription.ToLowerInvariant();
				deviceDescription = deviceDescription.Substring(0, 45);
				OptionManager.OptionExtension.AddLastPassTrustDeviceToken(username, deviceDescription);
				token = deviceDescription;
			}

			return token;
		}

		public static void Init(ConnectionEngine engine,
			CredentialsConnection credentialsConnection,
			CredentialResolveMode credentialResolveMode = CredentialResolveMode.Prompt)
		{
			// Init opens a vault with the same credentials on every call, whether or not one is
			// already loaded.
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			LogDebug(nameof(Init), "Enter");
			vault = GetVault(engine, credentialsConnection, credentialResolveMode);
			LogDebug(nameof(Init), "Exit");
		}

		public static Account SelectLastPassEntry(ConnectionEngine engine,
			CredentialsConnection credentialConnection)
		{
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			LogDebug(nameof(SelectLastPassEntry), "Enter");

			// Opens the vault lazily, always in Prompt mode, so the user may be asked for the
			// LastPass passphrase here.
			if (!IsInitialized)
			{
				Init(engine, credentialConnection, CredentialResolveMode.Prompt);
			}
			if (AccountList() == null)
			{
				LogSilentAndDebug("Unable to get content of vault");
				return null;
			}

			ISelectLastPassResult result = UIService.ShowSelectLastPassEntry(engine, credentialConnection);
			if (result.Canceled)
			{
				LogDebug(nameof(SelectLastPassEntry), "frmSelectLastPassEntry displayed, user cancel occurred");
				return null;
			}

			// The selection dialog returns only an id, so the account is looked up again in the
			// loaded vault; a miss shows a message suggesting the entry was deleted.
			if (!TryGetItem(result.UuId, out Account account))
			{
				LogSilentAndDebug("Unable to find account information in LastPass : " + credentialConnection.LastPassName);
				UIService.ShowMessage(MsgResources.UnableToLoadLastPassEntryHasItBeenDeleted);
				return null;
			}

			LogDebug(nameof(SelectLastPassEntry), "Exit normal");
			return account;
		}

		/// <summary>
		/// Matches by exact Account.Id and returns the first match. CheckInit runs outside the try,
		/// so an uninitialized manager still throws InvalidOperationException to the caller instead
		/// of returning false.
		/// </summary>
		public static bool TryGetItem(string accountId, out Account account)
		{
			CheckInit();

			account = null;
			try
			{
				Account item = vault.Accounts.FirstOrDefault(i => i.Id == accountId);
				if (item != null)
				{
					account = item;
					return true;
				}
			}
			catch (InvalidOperationException)
			{
				return false;
			}

			return false;
		}

		private static void AddCachedVault(string lastPassAccountName, Vault newVault)
		{
			// Empty names and null vaults are ignored.
			if (string.IsNullOrEmpty(lastPassAccountName)
				|| newVault == null)
			{
				return;
			}

			// Removes the old entry first so Add does not throw on a duplicate key.
			if (vaultCache.ContainsKey(lastPassAccountName))
			{
				vaultCache.Remove(lastPassAccountName);
			}

			vaultCache.Add(lastPassAccountName, newVault);
		}

		private static void CheckInit()
		{
			if (!IsInitialized)
			{
				throw new InvalidOperationException("Manager has not been initialized!");
			}
		}

		/// <summary>
		/// Returns null for an empty name or an account with no cached vault.
		/// </summary>
		private static Vault? GetCachedVault(string lastPassAccountName)
		{
			if (string.IsNullOrEmpty(lastPassAccountName))
			{
				return null;
			}
			if (!vaultCache.TryGetValue(lastPassAccountName, out Vault result))
			{
				return null;
			}

			return result;
		}

		private static string GetDescription()
		{
			// The application name is sent as the device description in ClientInfo.
			return ApplicationManager.ApplicationName;
		}

		private static Vault? GetVault(ConnectionEngine engine,
			CredentialsConnection credentialsConnection,
			CredentialResolveMode credentialResolveMode = CredentialResolveMode.Prompt)
		{
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			LogDebug(nameof(GetVault), "Enter");
			// Logs only the lengths of the account name and password, embedded in random GUIDs,
			// never their values.
			LogDbgCode(credentialsConnection.LastPassAccountName, credentialsConnection.LastPassPassword);

			// Without an account name nothing is attempted and the result is null, so Init clears
			// the current vault.
			if (string.IsNullOrEmpty(credentialsConnection.LastPassAccountName))
			{
				LogDebug(nameof(GetVault), "LastPassAccountName is empty, exit");
				return null;
			}

			try
			{
				return Process(
						engine,
						credentialsConnection,
						credentialResolveMode);
			}
			catch (Exception ex)
			{
				// User cancellation, including the one Process raises for cancelled multi-factor,
				// is passed up so the connection stops. Any other failure is logged, the account's
				// cached vault is evicted and an error is shown.
				if (ex.IsException<UserCancelConnectionException>())
				{
					throw;
				}

				LogDebug(nameof(GetVault), ex.Message);
				RemoveCachedVault(credentialsConnection.LastPassAccountName);
				UIService.ShowErrorMessage(MsgResources.UnableToConnectToLastPassPleaseMakeSureYourInformationIsValid);
				return null;
			}
		}

		private static Vault GetVaultUsingSession(ConnectionEngine engine,
			string username,
			string password,
			bool isDesktopMode,
			LastPassTwoFactorAuthenticationTrustMode trustMode)
		{
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			LogDebug("GetVault(string username, string password)", string.Empty);

			string deviceToken = string.Empty;
			// With NoTrust the device token stays empty; any other trust mode sends the stored or
			// newly created per-user token.
			bool isTrustDevice = trustMode != LastPassTwoFactorAuthenticationTrustMode.NoTrust;
			if (isTrustDevice)
			{
				deviceToken = GetLastPassTrustToken(username);
			}

			// Desktop or Mobile platform comes from the caller's flag. The LastPassUI instance
			// answers any second-factor prompts raised during login.
			return Vault.Open(
					username,
					password,
					new ClientInfo(
						isDesktopMode ? Platform.Desktop : Platform.Mobile,
						deviceToken,
						GetDescription()),
					new LastPassUI(engine, trustMode),
					null);
		}

		private static void LogDbgCode(string accountName, string password)
		{
			accountName = accountName ?? "";
			password = password ?? "";

			// The 4-character group at index 9 of a fresh GUID is replaced by the hex length of
			// the value; for example, a 12-character account name puts "C" there.
			Guid guid = Guid.NewGuid();
			string usernameBaseId = guid.ToString("D");
			string usernameIEFix = usernameBaseId.Substring(9, 4);
			string usernameHex = accountName.Length.ToString("X");
			usernameBaseId = usernameBaseId.Replace(usernameIEFix, usernameHex);

			guid = Guid.NewGuid();
			string passwordBaseId = guid.ToString("D");
			string passwordIEFix = passwordBaseId.Substring(9, 4);
			string passwordHex = password.Length.ToString("X");
			passwordBaseId = passwordBaseId.Replace(passwordIEFix, passwordHex);

			LogDebug("VaultID", usernameBaseId + "+" + passwordBaseId);
		}

		private static void LogDebug(string methodName, string message)
		{
			// Produces messages such as "LastPassManager.Init:Enter" at the Connection debug
			// level.
			LogManager.LogDebug(string.Format("{0}{1}" + ":" + "{2}", DebugPrefix, methodName, message), DebugLevel.Connection);
		}

		private static void LogSilentAndDebug(string message)
		{
			LogDebug("SilentException", message);
			LogManager.LogSilentError(message);
		}

		private static void LogSilentAndDebug(Exception exc)
		{
			LogDebug("SilentException", exc.Message);
			LogManager.LogSilentError(exc);
		}

		private static Vault? Process(ConnectionEngine engine,
			CredentialsConnection credentialsConnection,
			CredentialResolveMode credentialResolveMode = CredentialResolveMode.Prompt)
		{
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			LogDebug(nameof(Process), "Enter");

			string password = credentialsConnection.LastPassPassword;

			// Stored passwords are used unless the connection forces a prompt or none is stored.
			// In that case only Prompt mode shows the passphrase dialog; other modes return null
			// without asking.
			if (credentialsConnection.LastPassAlwaysPromptForPassword
				|| string.IsNullOrEmpty(credentialsConnection.LastPassPassword))
			{
				LogDebug(nameof(Process), "AlwaysPromptForPassword, or password null");
				if (credentialResolveMode != CredentialResolveMode.Prompt)
				{
					return null;
				}
				ISharePasswordResult result = UIService.ShowLastPassLogin(engine, credentialsConnection.LastPassAccountName);
				if (result.Canceled)
				{
					LogDebug(nameof(Process), "user pressed cancel in frmLastPassPassPhrase");
					return null;
				}

				LogDebug(nameof(Process), "frmLastPassPassPhrase, user pressed ok");
				password = result.Passphrase;
			}

			try
			{
				// The opened vault is stored in the static field here as well as returned.
				return vault = GetVaultUsingSession(
					  engine,
					  credentialsConnection.LastPassAccountName,
					  password,
					  OptionManager.Options.LastPassIsDesktopMode,
					  OptionManager.Options.LastPassTwoFactorTrustMode);
			}
			catch (Exception exc)
			{
				// Cancelling a second-factor prompt is turned into UserCancelConnectionException;
				// GetVault passes it on. Other login errors show the generic error and return
				// null.
				if (exc is CanceledMultiFactorException)
				{
					throw new UserCancelConnectionException();
				}

				LogDebug(nameof(Process), exc.Message);
				UIService.ShowErrorMessage(MsgResources.UnableToConnectToLastPassPleaseMakeSureYourInformationIsValid);
				return null;
			}
		}

		private static void RemoveCachedVault(string lastPassAccountName)
		{
			if (string.IsNullOrEmpty(lastPassAccountName))
			{
				return;
			}

			if (vaultCache.ContainsKey(lastPassAccountName))
			{
				vaultCache.Remove(lastPassAccountName);
			}
		}

		#endregion Methods

		/// <summary>
		/// Bridges the library's second-factor callbacks to application dialogs. Each result
		/// carries a remember-device flag that is true for any trust mode except NoTrust.
		/// </summary>
		[System.Reflection.Obfuscation]
		private class LastPassUI : IUi, IDuoUi
		{
			#region Fields

			private readonly LastPassTwoFactorAuthenticationTrustMode trustMode;
			private readonly ConnectionEngine engine;

			#endregion Fields

			#region Constructors

			public LastPassUI(ConnectionEngine engine, LastPassTwoFactorAuthenticationTrustMode trustMode)
			{
				this.engine = engine;
				this.trustMode = trustMode;
			}

			#endregion Constructors

			#region Methods

			public OobResult ApproveDuo()
			{
				return AskToApproveOutOfBand(PasswordManagerAccessTwoFactorMode.Duo);
			}

			/// <summary>
			/// Salesforce approval is not supported, so login through that path is cancelled.
			/// </summary>
			public OobResult ApproveSalesforceAuth()
			{
				// Nothing to do
				return OobResult.Cancel;
			}

			public OobResult ApproveLastPassAuth()
			{
				return AskToApproveOutOfBand(PasswordManagerAccessTwoFactorMode.LastPass);
			}

			/// <summary>
			/// Null signals cancellation to the Duo flow; otherwise the chosen device and factor
			/// are returned with the remember flag from the trust mode.
			/// </summary>
			public DuoChoice? ChooseDuoFactor(DuoDevice[] devices)
			{
				IDuo2FAResult result = UIService.ShowPasswordManagerAccessDuo2FA(
					devices,
					true,
					false,
					true);

				if (result.Canceled)
				{
					return null;
				}

				return new DuoChoice(result.DuoDevice, result.DuoFactor, trustMode != LastPassTwoFactorAuthenticationTrustMode.NoTrust);
			}

			public string? ProvideDuoPasscode(DuoDevice device)
			{
				OtpResult result = ProvidePasscode(PasswordManagerAccessTwoFactorMode.Duo, false);
				return result.Passcode;
			}

			public OtpResult ProvideGoogleAuthPasscode()
			{
				return ProvidePasscode(PasswordManagerAccessTwoFactorMode.GoogleAuthenticator, false);
			}

			public OtpResult ProvideMicrosoftAuthPasscode()
			{
				return ProvidePasscode(PasswordManagerAccessTwoFactorMode.MicrosoftAuthenticator, false);
			}

			public OtpResult ProvideYubikeyPasscode()
			{
				return ProvidePasscode(PasswordManagerAccessTwoFactorMode.YubiKey, false);
			}

			/// <summary>
			/// Duo status updates are ignored.
			/// </summary>
			public void UpdateDuoStatus(DuoStatus status, string? text)
			{
			}

			private OobResult AskToApproveOutOfBand(PasswordManagerAccessTwoFactorMode method)
			{
				string passcode = string.Empty;

				string message = string.Empty;
				// Picks the label shown in the out-of-band dialog; methods outside the three cases
				// get an empty label.
				switch (method)
				{
					case PasswordManagerAccessTwoFactorMode.LastPass:
						message = BusinessResources.LastPassTwoFactorAuthenticationType_LastPassAuthenticator;
						break;
					case PasswordManagerAccessTwoFactorMode.Duo:
						message = BusinessResources.LastPassTwoFactorAuthenticationType_Duo;
						break;
					case PasswordManagerAccessTwoFactorMode.Email:
						message = UIResources.lblEmail;
						break;
				}

				IPasscodeResult result = UIService.ShowPasswordManagerAccessOOB2FA(
					engine, message);

				if (result.Canceled)
				{
					return OobResult.Cancel;
				}

				passcode = result.Result;

				// A typed passcode is submitted directly; an empty one means the user will approve
				// on the other device, so the login waits for that.
				if (!string.IsNullOrEmpty(passcode))
				{
					return OobResult.ContinueWithPasscode(passcode, trustMode != LastPassTwoFactorAuthenticationTrustMode.NoTrust);
				}

				return OobResult.WaitForApproval(trustMode != LastPassTwoFactorAuthenticationTrustMode.NoTrust);
			}

			private OtpResult ProvidePasscode(PasswordManagerAccessTwoFactorMode mode, bool showRememberThisDevice = true)
			{
				// Callers in this class pass false, so the dialog's remember-this-device option
				// stays hidden and remembering follows the configured trust mode.
				IPasscodeResult result = UIService.ShowPasswordManagementTwoFactorLogin(engine, mode, showRememberThisDevice);
				if (result.Canceled)
				{
					return OtpResult.Cancel;
				}

				return new OtpResult(result.Result, trustMode != LastPassTwoFactorAuthenticationTrustMode.NoTrust);
			}

			#endregion Methods
		}
	}
}
