/*
 * Runs synchronizer connections through their matching descriptors and applies the connection
 * changes each run returns. Work starts from three places: Tick (once, after its 31st call since
 * the last Reset), a one-second timer when forced automatic refresh is on, and Synchronize for one
 * chosen connection; the first two go through SynchronizeAll, which works on a background task.
 * Every path reaches DoSynchronize, which fills a SyncConnectionResult through a descriptor, and
 * then ProcessResult, which saves, deletes, moves and expires connections inside a batch and
 * builds a log. RunningSynchronizerIDs, locked on every use, keeps a synchronizer from running
 * twice at once, and lastSynchronizationDates records when each run started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using System.Timers;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class SyncTypeManager
    {
        /// <summary>
        /// Set by Tick when it starts SynchronizeAll, so Tick starts it only once; only Reset
        /// clears it.
        /// </summary>
        private static bool synched;
        /// <summary>
        /// Counts Tick calls; the count resets to 0 each time it passes 30, whether or not a run is
        /// started.
        /// </summary>
        private static int tickCount;
        /// <summary>
        /// Counts one-second timer elapses toward the forced refresh interval; it goes back to 0
        /// whenever forced refresh is off or a run starts.
        /// </summary>
        private static int forceRefreshTickCount;

        /// <summary>
        /// Holds start times in memory only, keyed by synchronizer connection ID; every read and
        /// write locks the dictionary itself.
        /// </summary>
        private static readonly Dictionary<Guid, DateTime> lastSynchronizationDates = new Dictionary<Guid, DateTime>();

        /// <summary>
        /// Shared by the timer path, SynchronizeAll's background task and Synchronize; its Add
        /// return value is how both skip a synchronizer already running. Every use locks the set.
        /// </summary>
        public static HashSet<Guid> RunningSynchronizerIDs { get; set; } = new HashSet<Guid>();

        /// <summary>
        /// Runs once, on first use of the class, so the refresh timer starts and the descriptors
        /// are registered before any member is used.
        /// </summary>
        static SyncTypeManager()
        {
            Load();
        }

        /// <summary>
        /// Returns a new array each call, so callers cannot change the registered descriptor list
        /// through it.
        /// </summary>
        public static SyncTypeDescriptor[] Descriptors => descriptors.ToArray();

        /// <summary>
        /// When true, SynchronizeAll returns at once, and a run already in progress stops before
        /// its next synchronizer.
        /// </summary>
        public static bool Disabled { get; set; }

        /// <summary>
        /// True while at least one synchronizer ID is registered by any of the three start paths.
        /// </summary>
        public static bool Running
        {
            get { lock (RunningSynchronizerIDs) return RunningSynchronizerIDs.Any(); }
        }
        

        /// <summary>
        /// Set up and started by Load with a one-second interval; its Elapsed handler drives forced
        /// automatic refresh.
        /// </summary>
        public static System.Timers.Timer TimerForceRefresh { get; set; }

        /// <summary>
        /// Returns null for a null connection or for one that is not a synchronizer; otherwise the
        /// first registered descriptor whose type matches and whose SubType contains the
        /// connection's subtype.
        /// </summary>
        public static SyncTypeDescriptor Find(Connection connection)
        {
            if (connection == null || connection.ConnectionType != ConnectionType.Synchronizer)
            {
                return null;
            }

            foreach (var descriptor in descriptors)
            {
                // The subtype test is an ordinal substring match, not equality: a descriptor
                // SubType "XY" matches a connection subtype "X", and an empty connection subtype
                // matches the first descriptor of the right type.
                if (descriptor.ConnectionType == connection.Sync.SyncType && StringUtils.NullToEmpty(descriptor.SubType).Contains(StringUtils.NullToEmpty(connection.Sync.ConnectionSubType), StringComparison.Ordinal))
                {
                    return descriptor;
                }
            }

            return null;
        }

        /// <summary>
        /// Ignores the connection except for the null check; the result depends only on the
        /// DefaultSynchronizerAction option, and both null and unknown option values give
        /// Synchronize.
        /// </summary>
        public static OpenConnectionMode GetDefaultAction(Connection connection)
        {
            if (connection == null)
            {
                return OpenConnectionMode.Synchronize;
            }

            switch (OptionManager.Options.DefaultSynchronizerAction)
            {
                case DefaultEntryAction.Control:
                    return OpenConnectionMode.Synchronize;
                case DefaultEntryAction.Properties:
                    return OpenConnectionMode.Edit;
                case DefaultEntryAction.Preview:
                    return OpenConnectionMode.Default;
                case DefaultEntryAction.Copy:
                    return OpenConnectionMode.Clone;
                default:
                    return OpenConnectionMode.Synchronize;
            }
        }

        /// <summary>
        /// Returns null when the connection has not started a run since the process began, because
        /// the dates live only in memory.
        /// </summary>
        public static DateTime? GetLastSynchronizationDate(Guid connectionId)
        {
            lock (lastSynchronizationDates)
            {
                if (lastSynchronizationDates.TryGetValue(connectionId, out DateTime lastSynchronizationDate))
                {
                    return lastSynchronizationDate;
                }
            }

            return null;
        }

        /// <summary>
        /// For SyncConnectionType.Credential with subtype "Foo" this gives "SyncCredentialFoo"; a
        /// null or empty subtype gives "SyncCredential".
        /// </summary>
        public static string GetTypeID(SyncConnectionType connectionType, string connectionSubType)
        {
            return !string.IsNullOrEmpty(connectionSubType) ? "Sync" + connectionType.ToString() + connectionSubType : "Sync" + connectionType.ToString();
        }


        /// <summary>
        /// Returns null and changes nothing unless every task of the result completed, there is at
        /// least one action, and the result belongs to the current data source and repository.
        /// </summary>
        public static SyncConnectionLog ProcessResult(ConnectionEngine engine, SyncConnectionResult result)
        {
            if (result.TaskCount != result.CompletedTaskCount || result.Actions.Length == 0 || !RepositoryManager.IsCurrentRepository(result.DataSourceId, result.RepositoryId))
            {
                return null;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var dataSource = engine.DataSource;

            // Filled by every logged change below and returned to the caller, which reads its
            // Message to decide what to show.
            var log = new SyncConnectionLog();

            // All saving runs inside this delegate; BeginBatch here and EndBatch in the finally
            // bracket every change made for all the actions.
            ThreadManager.Invoke(() =>
            {
                dataSource.BeginBatch(engine);

                try
                {
                    // Each action is handled in the same order: added item-ID connections,
                    // deletions, moves, expirations, updates, then new connections.
                    var totalAction = result.Actions.Length;
                    var currentAction = 0;
                    
                    foreach (var action in result.Actions)
                    {
                        currentAction++;

                        var actionText = string.Empty;

                        // The position tag appears only when there are several actions; for the
                        // second of three it reads " [2/3] - ".
                        if (totalAction > 1)
                        {
                            actionText = $" [{currentAction}/{totalAction}] - ";
                        }

                        // total and count feed each progress message as count of total, and both
                        // restart for each kind of change.
                        var total = action.AddedItemIDConnections.Length;
                        
                        var count = 0;

                        //Normal add
                        foreach (var connection in action.AddedItemIDConnections)
                        {
                            count++;

                            UIService.ShowBackgroundWaitProgress(count, total, UIResources.lblSynchronizer + " - " + UIResources.lblAdding + "..." + actionText);
                            ConnectionManager.SaveConnection(engine, connection, preventExecuteAfterSave: true, ignoreSyncUserHost: true);

                            var message = string.Format(BusinessResources.LogMessage_SyncAddedItemIDConnectionX, connection.GetNameExpanded(engine));
                            LogManager.LogConnectionInformation(engine,
                                    new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, message)
                                    , true);

                            log.AddMessage(message);
                        }

                        //Deleted
                        total = action.DeletedConnections.Length;
                        count = 0;

                        foreach (var connection in action.DeletedConnections)
                        {
                            count++;
                            UIService.ShowBackgroundWaitProgress(count, total, UIResources.lblSynchronizer + " - " + MsgResources.Deleting + actionText);

                            // A top-level connection is deleted together with its sub connections;
                            // a child entry is instead removed from its parent and the parent is
                            // saved.
                            if (connection.ParentLegacy == null)
                            {
                                // The sub connections are looked up before the parent is deleted,
                                // so the lookup still runs against the parent while it is present.
                                var subConnections = dataSource.Engine.FindSubConnections(connection);
                                ConnectionManager.DeleteConnection(engine, connection);
                                subConnections.ForEach(c => { ConnectionManager.DeleteConnection(engine, c); });
                            }
                            else
                            {
                                var parent = connection.ParentLegacy;
                                parent.RemoveChildLegacy(connection);

                                ConnectionManager.SaveConnection(engine, parent, preventExecuteAfterSave: true, ignoreSyncUserHost: true);
                            }

                            var message = string.Format(BusinessResources.LogMessage_SyncDeletedConnectionX, connection.GetNameExpanded(engine));
                            LogManager.LogConnectionInformation(engine,
                                    new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, message)
                                    , true);

                            log.AddMessage(message);
                        }

                        //Moved
                        total = action.MovedConnections.Length;
                        count = 0;

                        foreach (var connection in action.MovedConnections)
                        {
                            count++;
                            UIService.ShowBackgroundWaitProgress(count, total, UIResources.lblSynchronizer + " - " + MsgResources.Moving + actionText);

                            // Before being regrouped, a sub connection is unparented; a child
                            // entry is also unparented, removed from its parent, and the parent is
                            // saved.
                            if (connection.IsSubConnection)
                            {
                                ActionManager.UnParentSubConnections(engine, connection.ToSingleArray());
                            }
                            else if (connection.IsChildLegacy)
                            {
                                var parent = connection.ParentLegacy;

                                ActionManager.UnParentSubConnections(engine, connection.ToSingleArray());

                                parent.RemoveChildLegacy(connection);

                                ConnectionManager.SaveConnection(engine, parent, preventExecuteAfterSave: true, ignoreSyncUserHost: true);
                            }

                            // The new Group value puts every original group under the source's
                            // destination group; with destination "Moved" and groups "A" and "B\C"
                            // it becomes "Moved\A;Moved\B\C".
                            var group = string.Empty;
                            // A group connection uses its single Group value instead of the Groups
                            // list.
                            if (connection.ConnectionType == ConnectionType.Group)
                            {
                                group = action.Source.Sync.EntryMismatchDestinationGroup + "\\" + connection.Group;
                            }
                            else
                            {
                                foreach (var connectionGroup in connection.Groups)
                                {
                                    if (string.IsNullOrEmpty(group))
                                    {
                                        group = action.Source.Sync.EntryMismatchDestinationGroup + "\\" + connectionGroup;
                                    }
                                    else
                                    {
                                        group = group + ";" + action.Source.Sync.EntryMismatchDestinationGroup + "\\" + connectionGroup;
                                    }
                                }
                            }

                            connection.Group = group;
                            connection.CreationSource = string.Empty;
                            ConnectionManager.SaveConnection(engine, connection, preventExecuteAfterSave: true, ignoreSyncUserHost: true);

                            var message = string.Format(BusinessResources.LogMessage_SyncMovedConnectionXToY, connection.GetNameExpanded(engine), action.Source.Sync.EntryMismatchDestinationGroup);
                            LogManager.LogConnectionInformation(engine,
                                    new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, message)
                                    , true);

                            log.AddMessage(message);
                        }

                        //Expired
                        total = action.ExpiredConnections.Length;
                        count = 0;

                        foreach (var connection in action.ExpiredConnections)
                        {
                            count++;
                            UIService.ShowBackgroundWaitProgress(count, total, UIResources.lblSynchronizer + " - " + UIResources.lblExpiring + "..." + actionText);

                            // Expired entries are kept and saved, not deleted; they get this fixed
                            // status value and a status message.
                            connection.CreationSource = string.Empty;
                            connection.Status = "{7B926104-9C7E-4c91-BDAC-DFCCC36B8D70}";

                            // An empty expiration message on the source falls back to the standard
                            // expired text.
                            if (string.IsNullOrEmpty(action.Source.Sync.EntryMismatchExpirationMessage))
                            {
                                connection.StatusMessage = MsgResources.ThisEntryIsExpired;
                            }
                            else
                            {
                                connection.StatusMessage = action.Source.Sync.EntryMismatchExpirationMessage;
                            }

                            ConnectionManager.SaveConnection(engine, connection, preventExecuteAfterSave: true, ignoreSyncUserHost: true);

                            var message = string.Format(BusinessResources.LogMessage_SyncExpiredConnectionX, connection.GetNameExpanded(engine));
                            LogManager.LogConnectionInformation(engine,
                                    new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, message)
                                    , true);

                            log.AddMessage(message);
                        }

                        //Updated
                        total = action.UpdatedConnections.Length;
                        count = 0;

                        foreach (var connection in action.UpdatedConnections)
                        {
                            count++;
                            UIService.ShowBackgroundWaitProgress(count, total, UIResources.lblSynchronizer + " - " + UIResources.lblUpdating + "..." + actionText);
                            ConnectionManager.SaveConnection(engine, connection, preventExecuteAfterSave: true, ignoreSyncUserHost: true);

                            var message = string.Format(BusinessResources.LogMessage_SyncUpdatedConnectionX, connection.GetNameExpanded(engine));
                            LogManager.LogConnectionInformation(engine,
                                    new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, message)
                                    , true);

                            log.AddMessage(message);
                        }

                        // Sorts groups first, then the rest by connection type, so groups are
                        // saved before the other new entries.
                        var arrChildren = action.NewConnections
                            .OrderByDescending(c => c.ConnectionType == ConnectionType.Group)
                            .ThenBy(c => c.ConnectionType)
                            .ToArray();

                        // On hub data sources all new connections are saved in one call, with no
                        // offline action and no duplicate group check, and each is logged
                        // afterward.
                        if ((engine.DataSource.IsHub || engine.DataSource.IsHubPersonal))
                        {
                            UIManager.ShowWaitProgress(UIResources.lblSynchronizer + " - " + MsgResources.Saving);

                            dataSource.SaveConnections(engine, arrChildren);

                            foreach (var connection in arrChildren)
                            {
                                var message = string.Format(BusinessResources.LogMessage_SyncAddedConnectionX, connection.GetNameExpanded(engine));
                                LogManager.LogConnectionInformation(engine,
                                        new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, message)
                                        , true);

                                log.AddMessage(message);
                            }
                        }
                        else
                        {
                            total = arrChildren.Length;
                            count = 0;

                            foreach (var connection in arrChildren)
                            {
                                count++;
                                UIService.ShowBackgroundWaitProgress(count, total, UIResources.lblSynchronizer + " - " + MsgResources.Saving + actionText);

                                // Other entries are always saved; a group is saved only when
                                // GroupConnectionTypeManager.IsDuplicate reports false with global
                                // set to false, so duplicate groups are dropped without a log
                                // line.
                                if (connection.ConnectionType != ConnectionType.Group)
                                {
                                    connection.OfflineAction = OfflineAction.SaveCopyOnDisk;
                                    ConnectionManager.SaveConnection(engine, connection, preventExecuteAfterSave: true, ignoreSyncUserHost: true);

                                    var message = string.Format(BusinessResources.LogMessage_SyncAddedConnectionX, connection.GetNameExpanded(engine));
                                    LogManager.LogConnectionInformation(engine,
                                            new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, message)
                                            , true);

                                    log.AddMessage(message);
                                }
                                else if (!GroupConnectionTypeManager.IsDuplicate(engine, connection, global: false))
                                {
                                    connection.OfflineAction = OfflineAction.SaveCopyOnDisk;
                                    ConnectionManager.SaveConnection(engine, connection, preventExecuteAfterSave: true, ignoreSyncUserHost: true);

                                    var message = string.Format(BusinessResources.LogMessage_SyncAddedConnectionX, connection.GetNameExpanded(engine));
                                    LogManager.LogConnectionInformation(engine,
                                            new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, message)
                                            , true);
                                    log.AddMessage(message);
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    LogManager.LogSilentError(ex);
                }
                finally
                {
                    // Runs even after a failure, so the batch is always closed and the wait
                    // progress hidden.
                    dataSource.EndBatch(engine);

                    UIManager.HideWaitProgress();

                    // Only the first action's source decides the VPN handling for the whole
                    // result.
                    if (result.Actions.Length > 0 && result.Actions[0].Source != null)
                    {
                        var vpn = result.Actions[0].Source.VPN;

                        // With close mode Before the VPN closes without asking; with Confirm it
                        // closes only if the user agrees, and only then is isPushed true. A VPN
                        // mode of None never closes.
                        var close = vpn != null && vpn.CloseMode == VPNCloseMode.Before && vpn.Mode != VPNMode.None;
                        var isPushed = false;

                        if (vpn != null && vpn.CloseMode == VPNCloseMode.Confirm && vpn.Mode != VPNMode.None)
                        {
                            close = UIService.ShowConfirmationMessage(string.Format(MsgResources.ConfirmCloseVPN, result.Actions[0].Source.VPN.VPNName), false, MessageBoxIcon.Warning);

                            if (close)
                            {
                                isPushed = true;
                            }
                        }

                        if (close)
                        {
                            VPNManager.CloseVPN(engine, result.Actions[0].Source, isPushed);
                        }
                    }
                }

                // Sits outside the try, after the finally, so the view is refreshed when the
                // actions succeed and when an error was caught.
                UIService.RefreshView(false);
            }, false, false, false);
            
            
            return log;
        }
        
        /// <summary>
        /// Clears only the Tick state, so the next 31 Tick calls start one more SynchronizeAll; the
        /// forced refresh count is left as it is.
        /// </summary>
        public static void Reset()
        {
            synched = false;
            tickCount = 0;
        }

        /// <summary>
        /// Collects the synchronizers of this engine, its user engine and its global engine in that
        /// order; any exception is logged and an empty array is returned, dropping anything already
        /// collected.
        /// </summary>
        public static Connection[] GetSynchronizersList(ConnectionEngine engine)
        {
            try
            {
                var synchronizers = new List<Connection>();

                synchronizers.AddRange(engine.Sync);
                synchronizers.AddRange(engine.UserEngine.Sync);
                synchronizers.AddRange(engine.GlobalEngine.Sync);

                return synchronizers.ToArray();
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex);
            }

            return Array.Empty<Connection>();
        }

        /// <summary>
        /// Returns at once when disabled, when the user is neither admin nor vault owner and
        /// non-admin synchronization is off, when the data source is offline, or when it supports
        /// security and is not logged in.
        /// </summary>
        public static void SynchronizeAll(ConnectionEngine engine)
        {
            if (Disabled)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if ((!engine.IsAdminOrVaultOwner && !engine.DataSourceSettings.EnableSynchronizationByNonAdministrators) || (engine.DataSource.IsOffline || (!engine.DataSource.IsLogged && engine.DataSource.IsSecuritySupported)))
            {
                return;
            }

            // The collection is built on the calling thread; the background task below only walks
            // it.
            var syncs = Synchronizers(engine);
            syncs.CloneConnections();
            
            Task.Factory.StartNew(() =>
            {
                // Tracks only the IDs this task registered, so the finally removes those and
                // leaves IDs held by other runs alone.
                var runningSynchronizerIds = new List<Guid>();
                
                var isRefreshed = false;

                try
                {
                    // Disabled is checked again for each synchronizer, so a run stops between
                    // synchronizers once it is set.
                    foreach (var (connectionEngine, connection) in syncs)
                    {
                        if (Disabled)
                        {
                            break;
                        }
                        
                        lock (RunningSynchronizerIDs)
                        {
                            // A synchronizer already registered by another run is skipped, which
                            // keeps it from running twice at once.
                            if (!RunningSynchronizerIDs.Add(connection.ID))
                            {
                                continue;
                            }
                        }
                            
                        // Recorded right after registration, before any check that skips, so a
                        // skipped synchronizer is still unregistered in the finally.
                        runningSynchronizerIds.Add(connection.ID);
                            
                        // When the role cannot execute a synchronizer, temporary access is checked
                        // instead; the cache is refreshed at most once per run, and anything other
                        // than Success skips the synchronizer.
                        if (!connectionEngine.Role.CanExecute(connection))
                        {
                            if (!isRefreshed)
                            {
                                TemporaryAccessManager.RefreshCache(connectionEngine);
                                isRefreshed = true;
                            }
                                

                            if (TemporaryAccessManager.ValidateTemporaryAccess(connectionEngine, connection, SecurityRoleRight.Delegation, false, false, false) != TemporaryAccessResult.Success)
                            {
                                continue;
                                    
                            }
                        }
                            
                        var id = connectionEngine.DataSource.ID.ToString();
                        var repositoryId = connectionEngine.RepositoryID;

                        // The VPN is opened through ThreadManager.Invoke only for automatic
                        // synchronizers that use one; a non-automatic synchronizer is stopped by
                        // DoSynchronize anyway.
                        if (connection.Sync.AutomaticSync && connection.VPN.Mode != VPNMode.None)
                        {
                            ThreadManager.Invoke(() => VPNManager.OpenVPN(connectionEngine, connection), false, false, false);
                        }

                        // ProcessResult later needs the result's TaskCount to equal its
                        // CompletedTaskCount; if DoSynchronize stops early and the result stays
                        // without actions, ProcessResult returns null.
                        var result = new SyncConnectionResult(1, id, repositoryId);
                        DoSynchronize(connectionEngine, result, connection, false);
                        ProcessResult(connectionEngine, result);
                    }
                }
                finally
                {
                    lock (RunningSynchronizerIDs)
                    {
                        runningSynchronizerIds.ForEach(id => { RunningSynchronizerIDs.Remove(id); });
                    }
                }
            });
        }

        /// <summary>
        /// Follows the engine chain: the shared engine, that engine's user engine, then that user
        /// engine's global engine, adding each one's synchronizers with the engine they belong to.
        /// </summary>
        public static ConnectionCollection Synchronizers(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            try
            {
                var result = new ConnectionCollection();

                // engine is reassigned at each step, so UserEngine and GlobalEngine are read from
                // the engine reached so far, not from the one passed in.
                engine = engine.SharedEngine;
                result.AddRange(engine, engine.Sync);

                engine = engine.UserEngine;
                result.AddRange(engine, engine.Sync);

                engine = engine.GlobalEngine;
                result.AddRange(engine, engine.Sync);

                return result;
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex);
            }

            return new ConnectionCollection();
        }

        /// <summary>
        /// Starts SynchronizeAll on the 31st call, and after that only once more after each Reset,
        /// since synched stays true.
        /// </summary>
        public static void Tick(ConnectionEngine engine)
        {
            tickCount++;

            if (tickCount > 30)
            {
                tickCount = 0;

                if (!synched)
                {
                    synched = true;

                    SynchronizeAll(engine);
                }
            }
        }

        /// <summary>
        /// force is true only from Synchronize: then disabled execution shows an error, and the
        /// AutomaticSync check, the override and the credential preparation are skipped.
        /// </summary>
        private static void DoSynchronize(ConnectionEngine engine, SyncConnectionResult result, Connection connection, bool force)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (!OptionManager.Options.SynchronizerEnableExecution)
            {
                if (force)
                {
                    UIManager.ShowErrorMessage(MsgResources.SynchronizerExecutionIsDisabledYouCanEnableItInTheBackgroundServicesSettings);
                }

                return;
            }

            if (!force)
            {
                if (!connection.Sync.AutomaticSync)
                {
                    return;
                }

                // Background runs apply the background-service override and resolve credentials in
                // background mode before the descriptor is chosen.
                ConnectionOverrideManager.ApplyOverride(engine, connection, OverrideMode.LogoffBackgroundService);

                CredentialTypeManager.PrepareCredentials(engine, connection,
                    new CredentialResolveParameters(connection, CredentialRepositoryDestination.None)
                    {
                        CredentialResolveMode = CredentialResolveMode.Background
                    });
            }

            var descriptor = Find(engine, connection.Sync.SyncType, connection.Sync.ConnectionSubType);

            // Without a descriptor for the type and subtype nothing runs, and the start date is
            // not recorded.
            if (descriptor == null)
            {
                return;
            }

            try
            {
                // The template flag is a static shared by every caller, so the finally sets it
                // back even when the descriptor's Sync throws.
                if (!descriptor.SupportTemplateGroup)
                {
                    TemplateManager.FailOnTemplateGroup = true;
                }

                // The date is set before Sync runs, so a run that fails still counts as the last
                // synchronization.
                SetLastSynchronizationDate(connection);
                descriptor.Sync(result, connection);
            }
            finally
            {
                if (!descriptor.SupportTemplateGroup)
                {
                    TemplateManager.FailOnTemplateGroup = false;
                }
            }
        }

        /// <summary>
        /// Inserts or overwrites the connection's entry with the local time under the dictionary
        /// lock.
        /// </summary>
        private static void SetLastSynchronizationDate(Connection connection)
        {
            lock (lastSynchronizationDates)
            {
                if(!lastSynchronizationDates.ContainsKey(connection.ID))
                {
                    lastSynchronizationDates.Add(connection.ID, DateTime.Now);

                    return;
                }

                lastSynchronizationDates[connection.ID] = DateTime.Now;
            }
        }

        /// <summary>
        /// Starts the timer before registering the descriptors; the three descriptors are added in
        /// a fixed order, which decides which one Find returns first when several match.
        /// </summary>
        private static void Load()
        {
            TimerForceRefresh = new System.Timers.Timer();
            TimerForceRefresh.Interval = 1000; // 1 second
            TimerForceRefresh.Elapsed += TimerForceRefresh_Tick;
            TimerForceRefresh.Start();

            descriptors.Add(new ActiveDirectorySyncDescriptor());
            descriptors.Add(new BitwardenSyncDescriptor());
            descriptors.Add(new EC2SyncDescriptor());
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread each second, so SynchronizeAll is called from
        /// there.
        /// </summary>
        private static void TimerForceRefresh_Tick(object sender, EventArgs e)
        {
            if (!OptionManager.Options.SynchronizerForceAutomaticRefresh)
            {
                forceRefreshTickCount = 0;
                return;
            }

            forceRefreshTickCount++;

            // The option is read as minutes: a value of 5 needs 300 one-second elapses, and 0
            // starts a run on every elapse.
            if(forceRefreshTickCount >= OptionManager.Options.SynchronizerAutomaticRefreshTimer * 60) // In seconds *60 = mins interval
            {
                forceRefreshTickCount = 0;
                SynchronizeAll(EngineCurrencyManager.DataSourceEngine);
            }
        }
        
        /// <summary>
        /// Shows nothing for a null log or in silent mode; an empty message gives the "no new" text
        /// for the synchronizer type, with Credential getting its own text and every other type the
        /// computer text.
        /// </summary>
        public static void ShowSyncResult(SyncConnectionLog syncConnectionLog, bool isSilent, SyncConnectionType syncConnectionType)
        {
            if (syncConnectionLog == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(syncConnectionLog.Message))
            {
                if (!isSilent)
                {
                    switch (syncConnectionType)
                    {
                        default:

                            UIManager.ShowMessage(MsgResources.NoNewComputerFound);
                            break;

                        case SyncConnectionType.Credential:

                            UIManager.ShowMessage(MsgResources.NoNewCredentialsFound);
                            break;
                    }
                }
            }
            else
            {
                if (!isSilent)
                {
                    UIService.ShowSyncResult(syncConnectionLog.Message);
                }
            }
        }
        
        /// <summary>
        /// Starts one synchronizer on demand: it checks the admin rule and execution rights,
        /// registers the ID, runs DoSynchronize with force inside a wait progress, and reports the
        /// result in a continuation.
        /// </summary>
        public static void Synchronize(ConnectionEngine engine, Connection connection)
        {
            // The non-admin setting is read from ConnectionManager.DataSourceSettings here, while
            // SynchronizeAll reads it from the engine.
            if (!engine.IsAdminOrVaultOwner && !ConnectionManager.DataSourceSettings.EnableSynchronizationByNonAdministrators)
            {
                UIService.ShowErrorMessage(MsgResources.SynchronizationCanOnlyBeStartedByAnAdministrator);
                return;
            }

            if (!engine.Role.CanExecute(connection))
            {
                // Error shows a message and Failure returns quietly; Success or any other result
                // goes on to the run.
                switch (TemporaryAccessManager.ValidateTemporaryAccess(engine, connection, SecurityRoleRight.Delegation, true, true, false))
                {
                    
                    case TemporaryAccessResult.Error:
                        UIService.ShowErrorMessage(MsgResources.UnableToExecuteAction);
                        return;
                    case TemporaryAccessResult.Failure:
                        return;
                }
            }

            // The ID is added here, before the task starts, so a second start of the same
            // synchronizer returns until the continuation removes it.
            lock (RunningSynchronizerIDs)
            {
                if (!RunningSynchronizerIDs.Add(connection.ID))
                {
                    return;
                }
            }
            
            // The result is bound to ConnectionManager's data source and RepositoryManager's
            // repository, which ProcessResult checks against the current repository.
            var result = new SyncConnectionResult(1, ConnectionManager.DataSourceID, RepositoryManager.RepositoryID);

            var task = new Task(() =>
            {
                UIService.ShowWaitProgress(MsgResources.Synchronizing, () => DoSynchronize(engine, result, connection, true));
            });
            
            // The continuation runs whether the task succeeded or faulted, so the ID is always
            // removed, after ProcessResult has finished.
            task.ContinueWith(_ =>
            {

                var syncConnectionLog = ProcessResult(engine, result);

                lock (RunningSynchronizerIDs)
                {
                    RunningSynchronizerIDs.Remove(connection.ID);
                }
                
                // When auto-open closes on disconnect and no embedded view is left, the
                // application exits, even before the result is shown.
                if (AutoOpenManager.CloseOnDisconnnect && EmbeddedViewService.ConnectionCount == 0)
                {
                    UIService.ExitApplication();
                }

                if (syncConnectionLog == null)
                {
                    return;
                }

                // An empty log gives the "no new computer" text and a non-empty log shows the
                // changes; silent synchronizers show neither.
                if (string.IsNullOrEmpty(syncConnectionLog.Message))
                {
                    if (!connection.Sync.IsSilent)
                    {
                        UIService.ShowMessage(MsgResources.NoNewComputerFound);
                    }
                }
                else
                {
                    if (connection.Sync.IsSilent)
                    {
                        return;
                    }

                    UIService.ShowSyncResult(syncConnectionLog.Message);
                }
            });
            
            task.Start();
        }
    }
}
