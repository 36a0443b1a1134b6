/*
 * Application-wide static services for the macOS build. Startup runs in two steps:
 * InitializePhaseOne loads options, checks for another instance and applies the theme, and
 * InitializePhaseTwo, which reads those options, sets up the dispatcher, lock, UI and recurring
 * tick actions. Certificate prompts wait in a dictionary shared across threads under
 * certificateLock, and each application heartbeat shows at most one of them. DiagnoseCertificate
 * builds a text report of each certificate's chain and appends the output of an external verify
 * tool. Dispose, DoExit and ForceExit handle shutdown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using AppKit;
using Daldevel.Compression;
using Daldevel.Protocols;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteManagement;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
	public static partial class ApplicationManager
	{
		private const int AutoRefreshAzureTokenTicks = 300;

		private static readonly Dictionary<string, string> abortedCertificates = new Dictionary<string, string>();
		private static readonly Dictionary<string, string> knownCertificatesMemory = new Dictionary<string, string>();

		private static readonly object certificateLock = new object();
		/// <summary>
		/// Keyed by string; each value holds the certificate, its chain and a display hash passed
		/// to ShowCertificatePrompt. In this code it is only read or changed while certificateLock
		/// is held.
		/// </summary>
		private static readonly Dictionary<string, Tuple<X509Certificate2, X509Chain, string>> pendingCertificatePrompts = new Dictionary<string, Tuple<X509Certificate2, X509Chain, string>>();

		private static DateTime abortedCertificatesTimestamp;
		/// <summary>
		/// Re-entrancy guard. If a heartbeat fires while a prompt from an earlier heartbeat is
		/// still running, it returns at once instead of opening a second prompt.
		/// </summary>
		private static bool checkingCertificatePrompts;

		/// <summary>
		/// Records the start time used by RunningSinceText. DesignMode stays true until
		/// InitializePhaseOne sets it to false.
		/// </summary>
		static ApplicationManager()
		{
			StartDateTime = DateTime.Now;
			DesignMode = true;
		}

		#region Public Property

		
		public static string ApplicationName => Descriptor.ApplicationName;

		/// <summary>
		/// Builds a new array on every read, ordered as connection types, then session tools, then
		/// credential types. Callers get a fresh copy each time rather than a shared list.
		/// </summary>
		public static IConnectionTypeDescriptor[] ConnectionTypeDescriptors
		{
			get
			{
				List<IConnectionTypeDescriptor> descriptors = new List<IConnectionTypeDescriptor>();

				descriptors.AddRange(ConnectionTypeManager.Descriptors);
				descriptors.AddRange(SessionToolTypeManager.Descriptors);
				descriptors.AddRange(CredentialTypeManager.Descriptors);

				return descriptors.ToArray();
			}
		}

		private static ApplicationDescriptor descriptor = null;
		/// <summary>
		/// Creates a RemoteDesktopManagerDescriptor on the first read if none was assigned.
		/// Assigning null makes the next read create a new default one.
		/// </summary>
		public static ApplicationDescriptor Descriptor
		{
			get
			{
				if (descriptor != null)
				{
					return descriptor;
				}

				descriptor = new RemoteDesktopManagerDescriptor();

				return descriptor;
			}
			set => descriptor = value;
		}

		public static bool DesignMode { get; internal set; }

		public static int InitialHttpBrowserLinkerPort { get; set; }
		public static bool Is32Bit => SystemUtils.RunningInX86;

		public static bool Is64Bit => !SystemUtils.RunningInX86;

		public static bool IsAgent => Descriptor.ApplicationType == ApplicationType.Agent;

		/// <summary>
		/// Fixed answers for this platform build: never the DVLS console or the launcher, always
		/// Mac.
		/// </summary>
		public static bool IsDVLSConsole => false;

		public static bool IsExiting { get; set; }

		public static bool IsHubImporter => Descriptor.ApplicationType == ApplicationType.HubImporter;

		public static bool IsLauncher => false;

		public static bool IsMac => true;

		public static bool IsRemoteDesktopManager => Descriptor.ApplicationType == ApplicationType.RemoteDesktopManager;

		public static bool IsSleeping { get; set; }

		public static string MemoryUsageText => string.Format(UIResources.lblMemoryUsageValue, SystemManager.CurrentMemoryUsage, UIResources.lblMB);

		/// <summary>
		/// Passes the time elapsed since StartDateTime to FormatTimeSpan. For example, a start at
		/// 10:00 read at 12:30 passes 2 h 30 min.
		/// </summary>
		public static string RunningSinceText => string.Format(UIResources.lblRunningSinceValue, FormatManager.FormatTimeSpan(DateTime.Now - StartDateTime));

		public static DateTime StartDateTime { get; private set; }

		public static string Version => SystemManager.AssemblyVersion.ToString();

		#endregion

		#region Public Method


		/// <summary>
		/// Private backing delegate; the public ApplicationClosing event only forwards add and
		/// remove to it.
		/// </summary>
		private static event EventHandler applicationClosing;
		/// <summary>
		/// Public event raised when the application is closing.
		/// </summary>

		public static event EventHandler ApplicationClosing
		{
			add { applicationClosing += value; }
			remove { applicationClosing -= value; }
		}

		/// <summary>
		/// Native call into the macOS ApplicationServices framework that reports whether this
		/// process is trusted for accessibility control.
		/// </summary>
		[DllImport("/System/Library/Frameworks/ApplicationServices.framework/ApplicationServices")]
		static extern bool AXIsProcessTrusted();

		public static bool InitialSupportsAutomaticGraphicsSwitching { get; set; }
		/// <summary>
		/// If the process is not trusted, shows a message whose button opens the Security
		/// preference pane, then checks again. The result is true only if access was granted by the
		/// time the message call returns.
		/// </summary>
		public static bool CheckAssistiveAccessEnabled()
		{
			if (!AXIsProcessTrusted())
			{
				UIService.ShowMessageWithAction(String.Format(MsgResources.XWouldLikeToControlThisComputerUsingAccessibilityFeatures, ApplicationName), String.Format(MsgResources.GrantAccessToXInSystemPreferencesSecurityAndPrivacyPrivacyAccessibility, ApplicationName), UIResources.butOpenSystemPreferences, (object sender, EventArgs args) => 
				{
					Process.Start("/usr/bin/open", "/System/Library/PreferencePanes/Security.prefPane");
				});

				return AXIsProcessTrusted();
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Deletes the temp directory, with the Sparkle folder under it passed in the last list
		/// argument. It then forces any pending backup and logs off every data source that is
		/// logged in.
		/// </summary>
		public static void Dispose()
		{
			string temp = FileManager.TempDirectory;
			FileUtils.DeleteDirectory(temp, true, true, true, false, new string[0], new string[0], new string[] { Path.Combine(temp, "org.sparkle-project.Sparkle") });

			BackupManager.ForcePendingBackup();

			try
			{
				foreach (BaseConnectionDataSource dataSource in DataSourceManager.DataSources)
				{
					if (dataSource.IsLogged)
					{
						dataSource.Logoff(true);
					}
				}
			}
			catch (Exception ex)
			{
				// Logoff errors are shown only on development computers and are otherwise
				// swallowed. Because the try wraps the whole loop, an exception stops the logoff
				// of the remaining data sources.
				if (SystemManager.IsDevelopmentComputer)
				{
					UIService.ShowErrorMessage(ex.ToString());
				}
			}
		}

		public static void DoEvents()
		{
			System.Windows.Forms.Application.DoEvents();
		}

		public static void DoExit()
		{
			// Call Application.Shutdown on Mac to allow
			// a proper setup shutdown
			Services.Application.Shutdown();
		}
		#endregion

		/// <summary>
		/// Returns -1 when another instance is detected, meaning the caller should quit, or null to
		/// continue startup. It must run before InitializePhaseTwo, which reads the options loaded
		/// here.
		/// </summary>
		public static int? InitializePhaseOne(string[] args)
		{
			DesignMode = false;

			//set the current directory to the executing directory
			EnsureApplicationCurrentDirectory();
			// Routes zip errors to the silent log and zip password requests to a login dialog.
			ZipHelper.OnLogException += (ex) => { LogManager.LogSilentErrorWithoutErrorHandling(ex); };
			ZipHelper.OnPromptForPassword += () => { return UIService.ShowLoginPassword(UIResources.lblZipPassword, ImageResources.GetLargeImage(SvgNames.ApplicationRDM)); };

			// The single-instance check runs only when multiple instances are not allowed, and it
			// is skipped entirely under PowerShell.
			if (!OptionManager.AllowMultiInstance)
			{
				InstanceManager.OneInstance = true;
				InstanceManager.InstanceName = ApplicationName;

				if (!PowerShellManager.IsPowerShell && !InstanceManager.CheckInstance())
				{
					return -1; //Detect another instance and we quit.
				}
			}
			OptionManager.LoadOptions();
			// Set only after LoadOptions so the known-hosts path comes from the loaded settings.
			DaldevelProtocols.SslCertificateKnownHostsPath = FileManager.CurrentSSLCertificateKnownHostFileName;

			// Bright maps to Aqua and Dark to DarkAqua. Any other theme assigns null, which leaves
			// AppKit following the system appearance.
			NSApplication.SharedApplication.Appearance = OptionManager.Options.CommonUITheme switch
			{
				CommonUITheme.Bright => NSAppearance.GetAppearance(NSAppearance.NameAqua),
				CommonUITheme.Dark => NSAppearance.GetAppearance(NSAppearance.NameDarkAqua),
				_ => null
			};

			return null;
		}

		public static void InitializePhaseTwo(string[] args, bool firstLaunch = false)
		{
			RemoteCommandDispatcherInitializer.Initialize();

			LockService.EnsureLockedIfNeeded();
			LockService.Unlock();
			UIService.Initialize();

			// Onboarding starts on a first launch, or when the startup option is set and the
			// application is not locked.
			if (firstLaunch || (OptionManager.Options.PromptOnboardingOnStartUp && !LockManager.IsLocked))
			{
				UIService.StartOnBoarding();
			}

			// Queues a vault-refresh prompt for tick 1, then registers the connection-state
			// refresh as a repeating tick action named after ConnectionStateManager, with its
			// interval taken from options.
			TickManager.AddTickAction(1, () => UIService.DoPromptRefreshAllVaults(EngineCurrencyManager.DataSourceEngine), true);
			TickManager.AddRepeatTickAction(nameof(ConnectionStateManager), OptionManager.Options.AutoRefreshStateInterval, 30, ConnectionStateManager.TickAutoRefresh);


			NetworkHelper.GoOfflineOnNetworkChange = OptionManager.Options.AutoGoOfflineOnNetworkChange;
		}


		public static void OnApplicationHeartbeat(object sender, EventArgs e)
		{
			ShowPendingCertificatePrompts();
		}

		/// <summary>
		/// Removes at most one entry per call, so three queued prompts need three heartbeats. The
		/// lock is released before the prompt is shown, which lets other threads queue more prompts
		/// while the dialog is open. The finally block always clears both the guard and
		/// UIService.WillPromptForCertificate.
		/// </summary>
		private static void ShowPendingCertificatePrompts()
		{
			if (checkingCertificatePrompts)
			{
				return;
			}

			checkingCertificatePrompts = true;
			try
			{
				KeyValuePair<string, Tuple<X509Certificate2, X509Chain, string>>? pendingPrompt;
				lock (certificateLock)
				{
					if (pendingCertificatePrompts.Count > 0)
					{
						pendingPrompt = pendingCertificatePrompts.First();
						pendingCertificatePrompts.Remove(pendingPrompt.Value.Key);
					}
					else
					{
						pendingPrompt = null;
					}
				}

				if (pendingPrompt.HasValue)
				{
					var (certificate, chain, prettyHash) = pendingPrompt.Value.Value;
					ShowCertificatePrompt(EngineCurrencyManager.CurrentUIEngine, certificate, chain, prettyHash);
				}
			}
			finally
			{
				checkingCertificatePrompts = false;
				UIService.WillPromptForCertificate = false;
			}
		}


		/// <summary>
		/// Writes the diagnosis for this single certificate to the debug log.
		/// </summary>
		private static void LogCertificateValidation(X509Certificate2 certificate, X509Chain chain)
		{
			LogManager.LogDebug(ApplicationManager.DiagnoseCertificate(new X509Certificate2Collection(certificate), chain));
		}

		/// <summary>
		/// Returns an empty string for a null or empty collection or a null chain. Note that it
		/// changes the revocation settings of the chain passed in.
		/// </summary>
		public static string DiagnoseCertificate(X509Certificate2Collection certificates, X509Chain chain)
		{
			if (certificates == null || certificates.Count <= 0 || chain == null)
			{
				return string.Empty;
			}

			bool checkForServerCertificateRevocation = OptionManager.Options.CheckForServerCertificateRevocation;
		

			// Policy value 1 forces revocation checking on and 2 forces it off; any other value
			// keeps the user option. For example, option false with policy 1 results in an online
			// check of the entire chain.
			switch (PolicyManager.Policy.CheckForServerCertificateRevocation)
			{

				case 1:
					checkForServerCertificateRevocation = true;
					break;
				case 2:
					checkForServerCertificateRevocation = false;
					break;
			}


			chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
			chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;


			if (!checkForServerCertificateRevocation)
			{
				chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
			}

			string diagnose = string.Empty;
			foreach (var certificate in certificates)
			{
				var newLine = Environment.NewLine;



				diagnose += "================================================" + newLine;
				diagnose += "==============CERTIFICATE  DIAGNOSTIC FOR " + certificate.GetNameInfo(X509NameType.SimpleName, false) + " =================" + newLine;
				diagnose += "ISSUED TO : " + certificate.GetNameInfo(X509NameType.SimpleName, false) + newLine;
				diagnose += "ISSUER : " + certificate.Issuer + string.Empty + newLine;
				diagnose += "EXPIRATION : " + certificate.GetExpirationDateString() + newLine;
				diagnose += "THUMBPRINT : " + certificate.Thumbprint + newLine;
				diagnose += "REVOCATION MODE : " + chain.ChainPolicy.RevocationMode.ToString() + newLine;

				diagnose += "REVOCATION FLAG : " + chain.ChainPolicy.RevocationFlag.ToString() + newLine;
				// Build runs on the shared chain object for each certificate before its elements
				// are listed, so the element loop below describes the certificate just built.
				diagnose += "CERTIFICATE VALID : " + chain.Build(certificate).ToString() + newLine;
				diagnose += "CERTIFICATE CHAIN :" + newLine;
				diagnose += newLine;
				// Element 0 is labelled as the leaf, the last element as the root (without a
				// validity word), and the rest as intermediates. An element is valid when its
				// status array is empty. In a chain of one element, index 0 wins and it is
				// labelled as the leaf.
				for (int index = 0; index < chain.ChainElements.Count; index++)
				{
					X509ChainElement element = chain.ChainElements[index];
					bool isChainElementValid = element.ChainElementStatus.Length == 0;
					string validation = "Valid";
					if (!isChainElementValid)
					{
						validation = "Not Valid";
					}
					if (index == 0)
					{

						diagnose += "[LEAF] - " + validation + " - " + element.Certificate.Subject + newLine;
						if (!isChainElementValid)
						{
							foreach (var status in element.ChainElementStatus)
							{
								diagnose += "Certificate status : " + status.Status.ToString() + "," + status.StatusInformation;
							}
						}

					}
					else if (index == chain.ChainElements.Count - 1)
					{
						diagnose += "[Root] - " + element.Certificate.Subject + newLine;
					}
					else
					{

						diagnose += "[Intermediate] - " + validation + " - " + element.Certificate.Subject + newLine;
						if (!isChainElementValid)
						{
							foreach (var status in element.ChainElementStatus)
							{
								diagnose += "Certificate status : " + status.Status.ToString() + "," + status.StatusInformation;
							}
						}

					}
				}

				// The "o" format gives an ISO 8601 round-trip timestamp.
				diagnose += "TIME ISO-8601 UTC: " + DateTime.UtcNow.ToString("o") + newLine;
				diagnose += "=================DIAGNOSE OUTPUT===================" + newLine;

				diagnose += ApplicationManager.DiagnoseCertificateInternal(certificate);


				diagnose += "=================DIAGNOSE END FOR " + certificate.GetNameInfo(X509NameType.SimpleName, false) + "===================" + newLine;

			}

			return diagnose;
		}

		/// <summary>
		/// Exports the certificate to a temporary file and returns the output of "certutil.exe
		/// -verify" on it. Any failure is logged silently and yields an empty string. The temp file
		/// is deleted in either case.
		/// </summary>
		public static string DiagnoseCertificateInternal(X509Certificate certificate)
		{
			if (certificate == null)
			{
				return string.Empty;
			}

			string certFile = null;
			try
			{

				// Writes the certificate as DER bytes into a new temp file so the external tool
				// can read it.
				certFile = Path.GetTempFileName();
				File.WriteAllBytes(certFile, certificate.Export(X509ContentType.Cert));

				using Process process = new Process();
				// Shell execute has to be off for standard output redirection to work.
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.FileName = "certutil.exe";
				process.StartInfo.ArgumentList.Add("-verify");
				process.StartInfo.ArgumentList.Add(certFile);
				process.Start();

				// Reading all output before WaitForExit keeps the child from blocking on a full
				// output pipe while this side waits for it to exit.
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();

				return output;

			}
			catch (Exception ex)
			{
				LogManager.LogSilentError(ex);
				return string.Empty;
			}
			finally
			{
				// certFile is still null only when creating the temp file threw, and in that case
				// there is nothing to delete.
				if (certFile != null)
				{
					File.Delete(certFile);
				}
			}
		}

		#region Environment

		/// <summary>
		/// Ensures that the current directory is set exactly to the folder where this executable resides
		/// </summary>
		public static void EnsureApplicationCurrentDirectory()
		{
			Directory.SetCurrentDirectory(FileManager.ApplicationDirectory.NullToEmpty());
		}

		#endregion



		/// <summary>
		/// Disconnects the data source with the Exited state only when AutoLockOnClose is
		/// explicitly True. It then calls DoExit and always returns true.
		/// </summary>
		public static bool ForceExit(ConnectionEngine engine, bool doExit = true, bool unattended = false, bool saveOpenedConnections = true, bool saveOptions = true)
		{
			if (ConnectionManager.DataSourceSettings.AutoLockOnClose == DefaultBoolean.True)
			{
				LockManager.DisconnectDataSource(engine, AutoDisconnectState.Exited);
			}

			DoExit();

			return true;
		}

	}
}
