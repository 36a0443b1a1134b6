/*
 * Exposes connection-entry actions as static internal methods: adding, editing, opening, checking
 * in and out, resolving stored passwords and sensitive values, parenting, syncing vaults and the
 * dialogs around them. Almost every method passes its arguments straight to Kernel.ActionService
 * and returns that service's result unchanged. The class keeps no state of its own, so whatever
 * state or call order these actions need is held behind that service. Only a few members do more
 * than forward. CanViewPassword asks engine.Security instead of the service. The engine overload
 * of ViewBackupConfiguration checks the engine before reading its data source. Some overloads
 * adapt their arguments, with a named null or a ToArray call, before passing them on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Declares no fields, so calls share nothing here. Each member reads Kernel.ActionService at
    /// the moment of the call, and whatever instance that member yields then is the one that
    /// handles the action.
    /// </summary>
    internal static class ActionManager
    {
        /// <summary>
        /// Callers that omit prompt pass true. refresh has no default, so every caller must choose
        /// it explicitly.
        /// </summary>
        internal static void AddConnection(ConnectionEngine engine, Business.Connection connection, bool refresh, bool prompt = true)
        {
            Kernel.ActionService.AddConnection(engine, connection, refresh, prompt);
        }

        /// <summary>
        /// When connections is omitted it reaches the service as null. The Connection the service
        /// returns, null included, is handed back without any check.
        /// </summary>
        internal static Business.Connection BrowseCredentials(ConnectionEngine engine, Business.Connection[] connections = null)
        {
            return Kernel.ActionService.BrowseCredentials(engine, connections);
        }

        /// <summary>
        ///     Be carefull will not check restrictions - manager level
        /// </summary>
        /// <param name="currentConnection"></param>
        /// <returns>True if can copy hostname</returns>
        internal static bool CanCopyHostName(Business.Connection currentConnection)
        {
            return Kernel.ActionService.CanCopyHostName(currentConnection);
        }

        /// <summary>
        ///     Be carefull will not check restrictions - manager level
        /// </summary>
        /// <param name="currentConnection"></param>
        /// <param name="engine">optional - used to fetch miliseconds before copy</param>
        /// <returns>
        ///     True if can copy OTP
        /// </returns>
        internal static bool CanCopyOTP(Business.Connection currentConnection, ConnectionEngine engine = null)
        {
            return Kernel.ActionService.CanCopyOTP(currentConnection, engine);
        }

        internal static bool CanEdit(ConnectionEngine engine, Business.Connection connection)
        {
            return Kernel.ActionService.CanEdit(engine, connection);
        }

        /// <summary>
        /// This is the only check in this class not routed through Kernel.ActionService; it calls
        /// engine.Security directly. engine must therefore not be null, or a NullReferenceException
        /// is thrown before any rule is evaluated. checkSupportCopyCredentials defaults to true and
        /// is passed on as given.
        /// </summary>
        internal static bool CanViewPassword(ConnectionEngine engine, Business.Connection currentConnection,
            bool checkSupportCopyCredentials = true)
        {
            return engine.Security.CanViewPassword(currentConnection, checkSupportCopyCredentials);
        }

        internal static bool CanUseCustomSensitiveFields(ConnectionEngine engine, Business.Connection connection)
        {
            return Kernel.ActionService.CanUseCustomSensitiveFields(engine, connection);
        }

        internal static bool ChangeMasterKey(ConnectionEngine engine)
        {
            return Kernel.ActionService.ChangeMasterKey(engine);
        }

        /// <summary>
        /// When userIDs is omitted it reaches the service as null. isAutomaticCheckIn has no
        /// default, so each caller states which kind of check-in it is.
        /// </summary>
        internal static void CheckIn(ConnectionEngine engine, Business.Connection connection, bool isAutomaticCheckIn, Guid[] userIDs = null)
        {
            Kernel.ActionService.CheckIn(engine, connection, isAutomaticCheckIn, userIDs);
        }

        internal static void CheckOut(ConnectionEngine engine, Business.Connection connection)
        {
            Kernel.ActionService.CheckOut(engine, connection);
        }

        internal static void CollapseAllInCurrentTreeView()
        {
            Kernel.ActionService.CollapseAllInCurrentTreeView();
        }

        /// <summary>
        ///     Be carefull will not check restrictions - manager level
        /// </summary>
        /// <param name="currentConnection"></param>
        /// <param name="engine"></param>
        /// <returns>True if can copy password</returns>
        internal static bool CanCopyPassword(Business.Connection currentConnection, ConnectionEngine engine)
        {
            return Kernel.ActionService.CanCopyPassword(currentConnection, engine);
        }

        internal static Business.Connection DoRefreshBeforeCopyFromEntry(ConnectionEngine engine,
            IConnectionSource source, Business.Connection connection)
        {
            return Kernel.ActionService.DoRefreshBeforeCopyFromEntry(engine, source, connection);
        }

        internal static void DoSyncAllVaults(ConnectionEngine engine, VaultSyncMode mode)
        {
            Kernel.ActionService.DoSyncAllVaults(engine, mode);
        }

        /// <summary>
        /// Four EditConnection overloads follow, chosen by argument types. The first two take an
        /// IConnectionSource with or without an engine. The last two take a Connection, with or
        /// without an engine, plus an optional editParameter that defaults to null. Each returns
        /// the service's bool untouched.
        /// </summary>
        internal static bool EditConnection(ConnectionEngine engine, IConnectionSource source)
        {
            return Kernel.ActionService.EditConnection(engine, source);
        }

        internal static bool EditConnection(Business.Connection connection, object editParameter = null)
        {
            return Kernel.ActionService.EditConnection(connection, editParameter);
        }

        internal static bool EditConnection(ConnectionEngine engine, Business.Connection connection,
            object editParameter = null)
        {
            return Kernel.ActionService.EditConnection(engine, connection, editParameter);
        }

        internal static bool EditConnection(IConnectionSource source)
        {
            return Kernel.ActionService.EditConnection(source);
        }

        internal static void EditDataSourceMFA(Business.DataSources.BaseConnectionDataSource dataSource)
        {
            Kernel.ActionService.EditDataSourceMFA(dataSource);
        }

        /// <summary>
        /// When no section is named, DataSourceSettingsSections.None is what reaches the service.
        /// </summary>
        internal static void EditDataSourceSettings(ConnectionEngine engine,
            DataSourceSettingsSections dataSourceSettingsOpenedSection = DataSourceSettingsSections.None)
        {
            Kernel.ActionService.EditDataSourceSettings(engine, dataSourceSettingsOpenedSection);
        }

        internal static void EditMyPersonalCredentials(ConnectionEngine engine)
        {
            Kernel.ActionService.EditMyPersonalCredentials(engine);
        }

        internal static void EditMyPrivilegedAccount(ConnectionEngine engine)
        {
            Kernel.ActionService.EditMyPrivilegedAccount(engine);
        }

        internal static void ExecuteActions()
        {
            Kernel.ActionService.ExecuteActions();
        }

        /// <summary>
        /// parameter is optional and reaches the service as null when omitted. openConnectionMode
        /// has no default; GetDefaultOpenConnectionMode below can supply one for a connection.
        /// </summary>
        internal static void ExecuteEntry(ConnectionEngine engine, Business.Connection currentConnection,
            OpenConnectionMode openConnectionMode, Business.OpenConnectionParameter parameter = null)
        {
            Kernel.ActionService.ExecuteEntry(engine, currentConnection, openConnectionMode, parameter);
        }

        /// <summary>
        /// waitForExit defaults to false and goes to the service together with mode and both
        /// connections.
        /// </summary>
        internal static void ExecuteMacroScriptTool(ConnectionEngine engine, Business.Connection currentConnection,
            Business.Connection sessionTool, ExecuteMacroScriptMode mode, bool waitForExit = false)
        {
            Kernel.ActionService.ExecuteMacroScriptTool(engine, currentConnection, sessionTool, mode, waitForExit);
        }

        internal static OpenConnectionMode GetDefaultOpenConnectionMode(Business.Connection currentConnection)
        {
            return Kernel.ActionService.GetDefaultOpenConnectionMode(currentConnection);
        }

        /// <summary>
        /// Omitting the optional arguments sends licensesOnly as false and licenseID as null.
        /// </summary>
        internal static void ManageLicenses(ConnectionEngine engine, bool licensesOnly = false, string licenseID = null)
        {
            Kernel.ActionService.ManageLicenses(engine, licensesOnly, licenseID);
        }

        /// <summary>
        /// Both flags are required, so every caller decides about credentials and VPN explicitly.
        /// They go to the service with parent and the connections array.
        /// </summary>
        internal static void ParentConnections(ConnectionEngine engine, Business.Connection parent,
            Business.Connection[] connections, bool useParentCredentials, bool useInheritedVPN)
        {
            Kernel.ActionService.ParentConnections(engine, parent, connections, useParentCredentials, useInheritedVPN);
        }

        internal static void OpenDocumentation(ConnectionEngine engine, Business.Connection connection)
        {
            Kernel.ActionService.OpenDocumentation(engine, connection);
        }

        internal static Business.Connectors.Results.ConnectionResult OpenConnection(ConnectionEngine engine,
            Business.Connection currentConnection, Business.OpenConnectionParameter openConnectionParameter)
        {
            return Kernel.ActionService.OpenConnection(engine, currentConnection, openConnectionParameter);
        }

        /// <summary>
        /// Hands the delegate itself to the service without invoking it. When, or whether, action
        /// runs is therefore decided by the service, not by this call.
        /// </summary>
        internal static void Push(Action action)
        {
            Kernel.ActionService.Push(action);
        }

        /// <summary>
        /// With every optional argument omitted, the service receives resetCache false,
        /// resetUserInfo false, goonline true, changingRepository false and
        /// RefreshConnectionsMode.Default.
        /// </summary>
        internal static void RefreshConnections(ConnectionEngine engine, bool resetCache = false, bool resetUserInfo = false,
            bool goonline = true, bool changingRepository = false, RefreshConnectionsMode mode = RefreshConnectionsMode.Default)
        {
            Kernel.ActionService.RefreshConnections(engine, resetCache, resetUserInfo, goonline, changingRepository, mode);
        }

        internal static void DiagnosticAnalyseDataSource(Business.DataSources.BaseConnectionDataSource dataSource, Business.Connection[] connections)
        {
            Kernel.ActionService.DiagnosticAnalyseDataSource(dataSource, connections);
        }

        internal static void RefreshDashboard()
        {
            Kernel.ActionService.RefreshDashboard();
        }

        internal static void RefreshTemplates()
        {
            Kernel.ActionService.RefreshTemplates();
        }

        internal static void RegisterVersion(ConnectionEngine engine)
        {
            Kernel.ActionService.RegisterVersion(engine);
        }

        internal static string ResolvePassword(ConnectionEngine engine, string value)
        {
            return Kernel.ActionService.ResolvePassword(engine, value);
        }

        internal static string ResolvePasswordHistory(ConnectionEngine engine, Business.Connection connection,
            Business.PasswordHistory passwordHistory)
        {
            return Kernel.ActionService.ResolvePasswordHistory(engine, connection, passwordHistory);
        }

        /// <summary>
        /// The argument is passed by name because a bare null would fit both the AttachmentItem
        /// overload and the OpenConnectionParameter overload. That is an ambiguity error at compile
        /// time. Naming openConnectionParameters selects the OpenConnectionParameter overload.
        /// </summary>
        internal static void ResolvePasswords(ConnectionEngine engine, Business.Connection connectionToResolve)
        {
            ResolvePasswords(engine, connectionToResolve, openConnectionParameters: null);
        }

        internal static void ResolvePasswords(ConnectionEngine engine, Business.Connection connectionToResolve,
            Business.AttachmentItem attachment)
        {
            Kernel.ActionService.ResolvePasswords(engine, connectionToResolve, attachment);
        }

        /// <summary>
        /// A two-argument call could also bind here through the optional parameter. Overload
        /// resolution prefers the overload above, because it needs no default filled in, and that
        /// overload then forwards here with null.
        /// </summary>
        internal static void ResolvePasswords(ConnectionEngine engine, Business.Connection connectionToResolve,
            Business.OpenConnectionParameter openConnectionParameters = null)
        {
            Kernel.ActionService.ResolvePasswords(engine, connectionToResolve, openConnectionParameters);
        }

        internal static string ResolveSensitive(ConnectionEngine engine, string value)
        {
            return Kernel.ActionService.ResolveSensitive(engine, value);
        }

        internal static string ResolveSensitiveHistory(ConnectionEngine engine, Business.Connection connection,
            Business.PasswordHistory passwordHistory)
        {
            return Kernel.ActionService.ResolveSensitiveHistory(engine, connection, passwordHistory);
        }

        /// <summary>
        /// Gives exactly the result of ResolveSensitiveOrPasswordFromType, since it only calls that
        /// method with the same two arguments.
        /// </summary>
        internal static string ResolveSensitiveOrPassword(ConnectionEngine engine, string value)
        {
            return ResolveSensitiveOrPasswordFromType(engine, value);
        }

        internal static string ResolveSensitiveOrPasswordFromType(ConnectionEngine engine, string value)
        {
            return Kernel.ActionService.ResolveSensitiveOrPasswordFromType(engine, value);
        }

        internal static void ResolveSensitives(ConnectionEngine engine, Business.Connection connectionToResolve)
        {
            Kernel.ActionService.ResolveSensitives(engine, connectionToResolve);
        }

        internal static void ResolveSensitivesAndPasswords(ConnectionEngine engine, Business.Connection[] connections)
        {
            Kernel.ActionService.ResolveSensitivesAndPasswords(engine, connections);
        }

        /// <summary>
        /// Copies the sequence into an array with ToArray before forwarding, so a lazy sequence is
        /// enumerated here exactly once. A null connections throws ArgumentNullException from
        /// ToArray. A Connection[] argument binds to the array overload above instead, because it
        /// is the more specific type.
        /// </summary>
        internal static void ResolveSensitivesAndPasswords(ConnectionEngine engine,
            IEnumerable<Business.Connection> connections)
        {
            Kernel.ActionService.ResolveSensitivesAndPasswords(engine, connections.ToArray());
        }

        /// <summary>
        /// A single connection goes to the service's single-connection overload rather than being
        /// wrapped in an array here.
        /// </summary>
        internal static void ResolveSensitivesAndPasswords(ConnectionEngine engine,
            Business.Connection connectionToResolve)
        {
            Kernel.ActionService.ResolveSensitivesAndPasswords(engine, connectionToResolve);
        }

        internal static bool SelectConnection(ConnectionEngine engine, string connectionId)
        {
            return Kernel.ActionService.SelectConnection(engine, connectionId);
        }

        internal static Business.Connectors.Results.ConnectionResult ShowUnableToExecute(Business.Connection connection)
        {
            return Kernel.ActionService.ShowUnableToExecute(connection);
        }

        internal static bool SwitchConnectionRepository(ConnectionEngine engine, Business.Connection currentConnection)
        {
            return Kernel.ActionService.SwitchConnectionRepository(engine, currentConnection);
        }

        /// <summary>
        /// Both UnParent methods return the service's Connection array as is, without copying or
        /// filtering it.
        /// </summary>
        internal static Business.Connection[] UnParentConnection(ConnectionEngine engine,
            Business.Connection subConnection)
        {
            return Kernel.ActionService.UnParentConnection(engine, subConnection);
        }

        internal static Business.Connection[] UnParentSubConnections(ConnectionEngine engine,
            Business.Connection[] connections)
        {
            return Kernel.ActionService.UnParentSubConnections(engine, connections);
        }

        /// <summary>
        /// EngineCurrencyManager.AssertNotNull receives engine by ref, so it can leave a different
        /// engine in the variable. It must run before engine.DataSource is read. The data source of
        /// whichever engine remains is then passed to the overload below.
        /// </summary>
        internal static bool ViewBackupConfiguration(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            return ViewBackupConfiguration(engine.DataSource);
        }

        internal static bool ViewBackupConfiguration(Business.DataSources.BaseConnectionDataSource dataSource)
        {
            return Kernel.ActionService.ViewBackupConfiguration(dataSource);
        }

        /// <summary>
        /// All four tracking arguments are optional, and each one left out reaches the service as
        /// null.
        /// </summary>
        internal static void CreateRDMOAccount(string campaign = null, string trackingCode = null, string utmId = null, string memberStatus = null)
        {
            Kernel.ActionService.CreateRDMOAccount(campaign, trackingCode, utmId, memberStatus);
        }

        internal static void ShowProfiler()
        {
            Kernel.ActionService.ShowProfiler();
        }

        /// <summary>
        /// type selects the export kind, and the connections array is passed through unchanged.
        /// </summary>
        internal static void ExportDataEntry(ConnectionEngine engine, ConnectionExportType type, Business.Connection[] connections)
        {
            Kernel.ActionService.ExportDataEntry(engine, type, connections);
        }

        internal static void MoveSubConnections(ConnectionEngine engine, Business.Connection connection)
        {
            Kernel.ActionService.MoveSubConnections(engine, connection);
        }
    }
}
