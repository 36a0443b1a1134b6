using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The actions on entries and data sources.
    /// </summary>
    public static partial class ActionService
    {
        /// <summary>
        /// The credential ID by which an entry takes its parent's credentials.
        /// </summary>
        private const string ParentCredentialID = "E2CC9029-CA3A-4308-BA54-16D5029BC8ED";

        /// <summary>
        /// The credential ID by which an entry uses the credentials it holds itself.
        /// </summary>
        private const string DefaultCredentialID = "0C0C8D0A-CE6D-40E7-84D0-343D488E2DBA";

        private static readonly Queue<Action> pendingActions = new Queue<Action>();

        #region Entries

        /// <summary>
        /// Saves the new entry to the engine's data source, its secrets protected; with prompt the
        /// user names it first (canceling adds nothing), with refresh the entries are read again.
        /// </summary>
        public static void AddConnection(ConnectionEngine engine, Connection connection, bool refresh, bool prompt = true)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (prompt)
            {
                string name = UIService.ShowTextFieldDialog(engine, UIResources.lblName, connection.Name, UIResources.lblName, existingNames: engine.Connections.Select(existing => existing.Name).ToArray());
                if (name == null)
                {
                    return;
                }

                connection.Name = name;
            }

            ConnectionManager.SaveConnection(engine, Protect(engine, connection));
            BackupManager.QueueBackup(engine);

            if (refresh)
            {
                RefreshConnections(engine);
            }
        }

        /// <summary>
        /// Takes the entries out of their parent entry and saves them; returns those that had one.
        /// </summary>
        public static Connection[] UnParentSubConnections(ConnectionEngine engine, Connection[] connections)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            Connection[] subConnections = connections.Where(connection => !string.IsNullOrEmpty(connection.ParentID)).ToArray();
            foreach (Connection connection in subConnections)
            {
                connection.ParentID = null;
                ConnectionManager.SaveConnection(engine, connection);
            }

            return subConnections;
        }

        public static Connection[] UnParentConnection(ConnectionEngine engine, Connection subConnection)
        {
            return UnParentSubConnections(engine, new[] { subConnection });
        }

        /// <summary>
        /// Makes the entries sub-entries of the parent and saves them; they can take the parent's
        /// credentials.
        /// </summary>
        public static void ParentConnections(ConnectionEngine engine, Connection parent, Connection[] connections, bool useParentCredentials, bool useInheritedVPN)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            foreach (Connection connection in connections.Where(connection => connection.ID != parent.ID))
            {
                connection.ParentID = parent.ID.ToString();
                if (useParentCredentials)
                {
                    connection.CredentialConnectionID = ParentCredentialID;
                }

                ConnectionManager.SaveConnection(engine, connection);
            }
        }

        /// <summary>
        /// Moves the entry's sub-entries to the entry's own group.
        /// </summary>
        public static void MoveSubConnections(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            foreach (Connection subConnection in engine.Connections.Where(existing => existing.ParentID == connection.ID.ToString()))
            {
                subConnection.Group = connection.Group;
                ConnectionManager.SaveConnection(engine, subConnection);
            }
        }

        public static bool EditConnection(ConnectionEngine engine, IConnectionSource source)
        {
            return EditConnection(engine, source?.Connection);
        }

        public static bool EditConnection(IConnectionSource source)
        {
            return EditConnection(null, source?.Connection);
        }

        public static bool EditConnection(Connection connection, object editParameter = null)
        {
            return EditConnection(null, connection, editParameter);
        }

        /// <summary>
        /// Asks for the entry's new name and saves it; false when canceled or not allowed.
        /// </summary>
        public static bool EditConnection(ConnectionEngine engine, Connection connection, object editParameter = null)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            if (connection == null || !CanEdit(engine, connection))
            {
                return false;
            }

            string name = UIService.ShowTextFieldDialog(engine, UIResources.lblName, connection.Name, UIResources.lblName);
            if (name == null)
            {
                return false;
            }

            connection.Name = name;
            ConnectionManager.SaveConnection(engine, connection);
            return true;
        }

        public static bool CanEdit(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            return connection != null && engine.Security.CanEdit(connection);
        }

        public static bool CanUseCustomSensitiveFields(ConnectionEngine engine, Connection connection)
        {
            return CanEdit(engine, connection);
        }

        public static bool CanCopyHostName(Connection currentConnection)
        {
            return !string.IsNullOrEmpty(currentConnection?.Url);
        }

        public static bool CanCopyOTP(Connection currentConnection, ConnectionEngine engine = null)
        {
            return currentConnection != null && new[] { currentConnection.Credentials.OTPKey, currentConnection.OTP?.Key, currentConnection.DataEntry.OTP?.Key }.Any(key => !string.IsNullOrEmpty(key));
        }

        public static bool CanCopyPassword(Connection currentConnection, ConnectionEngine engine)
        {
            return currentConnection != null && new[] { currentConnection.Password, currentConnection.Credentials.Password, currentConnection.DataEntry.Password }.Any(password => !string.IsNullOrEmpty(password));
        }

        /// <summary>
        /// The entry as the data source holds it now, or the one given when it is no longer there.
        /// </summary>
        public static Connection DoRefreshBeforeCopyFromEntry(ConnectionEngine engine, IConnectionSource source, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            return engine.FindConnectionEx(connection.ID.ToString()).Item2 ?? connection;
        }

        /// <summary>
        /// Lets the user choose a credential entry among those given, or among the engine's.
        /// </summary>
        public static Connection BrowseCredentials(ConnectionEngine engine, Connection[] connections = null)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            Connection[] credentials = connections ?? engine.Connections.Where(connection => connection.ConnectionType == ConnectionType.Credential).ToArray();
            return UIService.ShowSelectConnection(MsgResources.SelectACredentialEntry, credentials);
        }

        /// <summary>
        /// Selects the entry in the view; false when the engine holds no such entry.
        /// </summary>
        public static bool SelectConnection(ConnectionEngine engine, string connectionId)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            Connection connection = engine.FindConnectionEx(connectionId).Item2;
            if (connection == null)
            {
                return false;
            }

            UIService.SelectedConnection = connection;
            return true;
        }

        public static OpenConnectionMode GetDefaultOpenConnectionMode(Connection currentConnection)
        {
            return OptionManager.Options.DefaultOpenEmbedded ? OpenConnectionMode.Embedded : OpenConnectionMode.External;
        }

        #endregion

        #region Refresh

        /// <summary>
        /// Reads the engine's entries again from its data source.
        /// </summary>
        public static void RefreshConnections(ConnectionEngine engine, bool resetCache = false, bool resetUserInfo = false, bool goonline = true, bool changingRepository = false, RefreshConnectionsMode mode = RefreshConnectionsMode.Default)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            engine.DataSource.Load();
            if (mode != RefreshConnectionsMode.Silent)
            {
                UIService.RefreshView(goonline);
            }
        }

        public static void DoSyncAllVaults(ConnectionEngine engine, VaultSyncMode mode)
        {
            RefreshConnections(engine);
        }

        public static void RefreshDashboard()
        {
            UIService.RefreshView();
        }

        public static void RefreshTemplates()
        {
            RefreshConnections(EngineCurrencyManager.CurrentUIEngine, mode: RefreshConnectionsMode.Silent);
        }

        public static void CollapseAllInCurrentTreeView()
        {
            UIService.FrmMain?.TreeSource?.TreeView?.CollapseAll();
        }

        #endregion

        #region Data source and application

        /// <summary>
        /// Asks for the data source's new name and saves it with the options.
        /// </summary>
        public static void EditDataSourceSettings(ConnectionEngine engine, DataSourceSettingsSections dataSourceSettingsOpenedSection = DataSourceSettingsSections.None)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            string name = UIService.ShowTextFieldDialog(engine, MsgResources.NameTheDataSource, engine.DataSource.Name, UIResources.lblName);
            if (name != null)
            {
                engine.DataSource.Name = name;
                OptionManager.SaveOptions();
            }
        }

        /// <summary>
        /// Asks for the new application password twice; when both match it protects the options
        /// from now on: their secrets are saved under the master key, which is kept encrypted with
        /// the password in EncryptionInfo. False when canceled or when they differ.
        /// </summary>
        public static bool ChangeMasterKey(ConnectionEngine engine)
        {
            string password = UIService.ShowLoginPassword(MsgResources.EnterTheNewApplicationPassword, null);
            string confirmation = password == null ? null : UIService.ShowLoginPassword(MsgResources.ConfirmTheNewApplicationPassword, null);
            if (string.IsNullOrEmpty(password) || password != confirmation)
            {
                if (confirmation != null)
                {
                    UIService.ShowValidationMessage(MsgResources.ThePasswordsDoNotMatch);
                }

                return false;
            }

            string[] plainTokens = new string[0];
            if (UnsafeAdvancedEncryptionManager.Masterkey == null)
            {
                // A first application password makes the master key; the refresh tokens, kept as
                // plain "user||token" until now, are written again under it below.
                plainTokens = OptionManager.Options.LucidRefreshTokenArray;
                OptionManager.Options.LucidRefreshTokenArray = null;
                UnsafeAdvancedEncryptionManager.Masterkey = Encoding.UTF8.GetBytes(Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)));
            }

            OptionManager.Options.ApplicationPassword = StringUtils.ToSecureString(password);
            OptionManager.Options.ApplicationPasswordEncrypt = true;
            OptionManager.Options.EncryptionInfo = Managed.EncryptWithPasswordAsBase64String(Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), password, 10000);
            foreach (string[] parts in plainTokens.Select(token => Encoding.UTF8.GetString(Convert.FromBase64String(token)).Split("||")))
            {
                OptionManager.Options.AddLucidRefreshToken(parts[0], parts[1]);
            }

            OptionManager.SaveOptions();
            return true;
        }

        /// <summary>
        /// Shows what is wrong with the entries of the data source: sub-entries whose parent isn't
        /// among them and IDs used twice.
        /// </summary>
        public static void DiagnosticAnalyseDataSource(BaseConnectionDataSource dataSource, Connection[] connections)
        {
            HashSet<string> ids = new HashSet<string>(connections.Select(connection => connection.ID.ToString()));
            IEnumerable<string> problems = connections.Where(connection => !string.IsNullOrEmpty(connection.ParentID) && !ids.Contains(connection.ParentID)).Select(connection => string.Format(MsgResources.TheParentOfXIsMissing, connection.Name))
                .Concat(connections.GroupBy(connection => connection.ID).Where(group => group.Count() > 1).Select(group => string.Format(MsgResources.TheIDXIsUsedMoreThanOnce, group.Key)));

            UIService.ShowMessage(string.Format(MsgResources.DiagnosticOfX, dataSource.Name) + Environment.NewLine + string.Join(Environment.NewLine, problems.DefaultIfEmpty(MsgResources.NoProblemFound)));
        }

        public static bool ViewBackupConfiguration(BaseConnectionDataSource dataSource)
        {
            UIService.ShowMessage(string.Format(MsgResources.TheBackupsOfXAreKeptInY, dataSource.Name, BackupManager.BackupDirectory));
            return true;
        }

        /// <summary>
        /// Logs which version of the application uses the data source.
        /// </summary>
        public static void RegisterVersion(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            LogManager.LogDebug($"{ApplicationManager.ApplicationName} {ApplicationManager.Version}: {engine.DataSource.Name}");
        }

        public static void ShowProfiler()
        {
            UIService.ShowMessage(ApplicationManager.MemoryUsageText + Environment.NewLine + ApplicationManager.RunningSinceText);
        }

        public static void CheckIn(ConnectionEngine engine, Connection connection, bool isAutomaticCheckIn, Guid[] userIDs = null)
        {
            ShowNotSupported(UIResources.lblCheckIn);
        }

        public static void CheckOut(ConnectionEngine engine, Connection connection)
        {
            ShowNotSupported(UIResources.lblCheckOut);
        }

        public static void EditDataSourceMFA(BaseConnectionDataSource dataSource)
        {
            ShowNotSupported(UIResources.lblMultifactorAuthentication);
        }

        public static void EditMyPersonalCredentials(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            Connection edited = EditCredentials(engine, engine.DataSource.MyPersonalCredentials, UIResources.lblMyPersonalCredentials);
            if (edited != null)
            {
                engine.DataSource.MyPersonalCredentials = edited;
                engine.DataSource.Save();
            }
        }

        public static void EditMyPrivilegedAccount(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            Connection edited = EditCredentials(engine, engine.DataSource.MyPrivilegedAccount, UIResources.lblMyPrivilegedAccount);
            if (edited != null)
            {
                engine.DataSource.MyPrivilegedAccount = edited;
                engine.DataSource.Save();
            }
        }

        /// <summary>
        /// Asks for the user name and password the data source keeps under the title; null on
        /// cancel.
        /// </summary>
        private static Connection EditCredentials(ConnectionEngine engine, Connection credentials, string title)
        {
            string userName = UIService.ShowTextFieldDialog(engine, title, credentials?.Credentials.UserName, UIResources.lblUserName);
            string password = userName == null ? null : UIService.ShowLoginPassword(title, null);
            if (password == null)
            {
                return null;
            }

            Connection edited = new Connection { Name = title, ConnectionType = ConnectionType.Credential };
            edited.Credentials.UserName = userName;
            edited.Credentials.Password = password;
            return edited;
        }

        public static void ManageLicenses(ConnectionEngine engine, bool licensesOnly = false, string licenseID = null)
        {
            ShowNotSupported(UIResources.lblLicenses);
        }

        public static void CreateRDMOAccount(string campaign = null, string trackingCode = null, string utmId = null, string memberStatus = null)
        {
            ShowNotSupported(UIResources.lblOnlineAccount);
        }

        public static void OpenDocumentation(ConnectionEngine engine, Connection connection)
        {
            ShowNotSupported(UIResources.lblDocumentation);
        }

        public static bool SwitchConnectionRepository(ConnectionEngine engine, Connection currentConnection)
        {
            ShowNotSupported(UIResources.lblRepositories);
            return false;
        }

        private static void ShowNotSupported(string feature)
        {
            UIService.ShowMessage(string.Format(MsgResources.XIsNotSupportedByThisDataSource, feature));
        }

        #endregion

        #region Opening

        /// <summary>
        /// Opens the entry in the mode asked, or in its default mode.
        /// </summary>
        public static void ExecuteEntry(ConnectionEngine engine, Connection currentConnection, OpenConnectionMode openConnectionMode, OpenConnectionParameter parameter = null)
        {
            if (openConnectionMode == OpenConnectionMode.Edit)
            {
                EditConnection(engine, currentConnection);
                return;
            }

            if (openConnectionMode == OpenConnectionMode.Synchronize)
            {
                SyncTypeManager.Synchronize(engine, currentConnection);
                return;
            }

            ConnectionResult result = OpenConnection(engine, currentConnection, parameter ?? new OpenConnectionParameter());
            if (!result.Success)
            {
                ShowUnableToExecute(currentConnection);
            }
        }

        /// <summary>
        /// Opens the entry with its credentials resolved; the connector of its kind takes it from
        /// there, and the session joins the opened ones until it closes. An entry whose kind can't
        /// be opened isn't; one already open that doesn't allow a second session is focused.
        /// </summary>
        public static ConnectionResult OpenConnection(ConnectionEngine engine, Connection currentConnection, OpenConnectionParameter openConnectionParameter)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            ConnectionTypeDescriptor descriptor = ConnectionTypeManager.Find(engine, currentConnection);
            if (descriptor == null || !descriptor.SupportOpen)
            {
                return new ConnectionResult { Connection = currentConnection, Success = false };
            }

            if (OpenedConnectionManager.IsOpened(engine, currentConnection, true) && !OpenedConnectionManager.AllowMultipleConnection(currentConnection))
            {
                ConnectionWatcher opened = OpenedConnectionManager.FindByConnectionType(currentConnection.ID, currentConnection.ConnectionType);
                opened.Focus(null);
                return opened.ConnectionResult;
            }

            ResolvePasswords(engine, currentConnection, openConnectionParameter);
            ConnectionTypeManager.AfterConnect(engine, currentConnection);
            var result = new ConnectionResult { Connection = currentConnection, Success = true };
            var watcher = new ConnectionWatcher(engine, result);
            watcher.Closed += (sender, args) => ConnectionTypeManager.AfterClose(engine, result);
            OpenedConnectionManager.AddOpenedConnection(watcher);
            return result;
        }

        public static ConnectionResult ShowUnableToExecute(Connection connection)
        {
            UIService.ShowErrorMessage(string.Format(MsgResources.UnableToExecuteX, connection?.Name));
            return new ConnectionResult { Connection = connection, Success = false };
        }

        /// <summary>
        /// Opens the session tool on the entry, or on each of its sub-entries.
        /// </summary>
        public static void ExecuteMacroScriptTool(ConnectionEngine engine, Connection currentConnection, Connection sessionTool, ExecuteMacroScriptMode mode, bool waitForExit = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            Connection[] targets = mode == ExecuteMacroScriptMode.Current
                ? new[] { currentConnection }
                : engine.Connections.Where(connection => connection.ParentID == currentConnection.ID.ToString()).ToArray();

            foreach (Connection target in targets)
            {
                ExecuteEntry(engine, sessionTool, OpenConnectionMode.Default, new OpenConnectionParameter { Credentials = ConnectionTypeManager.GetHostCredentialInfo(engine, target.Copy(), null, CredentialRepositoryDestination.ResolveConnection) });
            }
        }

        /// <summary>
        /// Writes the entries, prepared for export as the user chooses, as the program's own entry
        /// file (the XML of the entries) to the file the save panel returns.
        /// </summary>
        public static void ExportDataEntry(ConnectionEngine engine, ConnectionExportType type, Connection[] connections)
        {
            if (type != ConnectionExportType.Rdm)
            {
                ShowNotSupported(type.ToString());
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var settings = new ConnectionExportSettings
            {
                IncludeCredentials = UIService.ShowConfirmationMessage(MsgResources.ExportIncludeCredentials, false),
                IncludeRelated = UIService.ShowConfirmationMessage(MsgResources.ExportIncludeRelated, false),
                IncludeAttachments = UIService.ShowConfirmationMessage(MsgResources.ExportIncludeAttachmentsAndDocumentation, false),
                LogExport = engine.DataSource.Settings.LogExport,
            };
            settings.ResolveSensitivesAndPasswords = settings.IncludeCredentials;
            settings.IncludeDocumentation = settings.IncludeAttachments;
            UIService.ShowSavePanel(new[] { "rdm" }, "export.rdm", false, true, path =>
            {
                if (path != null)
                {
                    ImportExportManager.ExportToRDMFile(engine, connections, settings, path);
                }
            }, false);
        }

        #endregion

        #region Deferred actions

        /// <summary>
        /// Queues the action to run at the next ExecuteActions.
        /// </summary>
        public static void Push(Action action)
        {
            lock (pendingActions)
            {
                pendingActions.Enqueue(action);
            }
        }

        public static void ExecuteActions()
        {
            while (true)
            {
                Action action;
                lock (pendingActions)
                {
                    if (pendingActions.Count == 0)
                    {
                        return;
                    }

                    action = pendingActions.Dequeue();
                }

                action();
            }
        }

        #endregion
    }
}
