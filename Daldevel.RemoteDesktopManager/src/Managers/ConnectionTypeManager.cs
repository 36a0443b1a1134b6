/*
 * Keeps a static registry of connection type descriptors and their connector descriptors. The
 * static constructor fills it once, and AddDescriptor and RegisterAddOn can extend it later. Most
 * public methods route a connection to the right handler. Groups, credentials, data entries,
 * contacts, session tools, documents, PAM and VPN entries often go to their own type managers,
 * while the remaining types go through Find, which picks a descriptor by type and sub-type. Find
 * and FindConnector first ask a per-engine cache on engine.Descriptor, then scan static lookups
 * that are rebuilt lazily after each registration, and store the engine-bound instance they
 * produce. Capability queries such as SupportPing wrap one descriptor flag and answer false when
 * no descriptor matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.Utils;
using System.Security;
using Daldevel.RemoteDesktopManager.Business.SessionTools;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Static, so the registry lists and lookups are shared by every engine that calls in. The only
    /// per-engine state is what Find and FindConnector store in engine.Descriptor.
    /// </summary>
    public static class ConnectionTypeManager
    {
        /// <summary>
        /// Connector descriptors in registration order. AddDescriptor sets each one's Descriptor
        /// property before adding it, because the connector lookup is keyed and matched through
        /// that property.
        /// </summary>
        private static readonly List<ConnectionConnectorDescriptor> connectors = new List<ConnectionConnectorDescriptor>();
        /// <summary>
        /// Type descriptors in registration order. Within one connection type, this order decides
        /// which descriptor Find returns when more than one accepts the same sub-type: the earliest
        /// registered wins.
        /// </summary>
        private static readonly List<ConnectionTypeDescriptor> descriptors = new List<ConnectionTypeDescriptor>();
        /// <summary>
        /// Connectors grouped by their descriptor's connection type. Null means stale:
        /// AddDescriptor clears it whenever a connector is added, and FindConnector rebuilds it
        /// from the connectors list on its next call.
        /// </summary>
        private static ILookup<ConnectionType, ConnectionConnectorDescriptor> descriptorConnectorsLookup;
        /// <summary>
        /// Descriptors grouped by connection type. Null means stale: AddDescriptor clears it on
        /// every registration, and Find rebuilds it from the descriptors list on its next call.
        /// </summary>
        private static ILookup<ConnectionType, ConnectionTypeDescriptor> descriptorsLookup;
        /// <summary>
        /// Set by Load before any other registration. A non-null value makes a second Load return
        /// at once, and its installation path list is registered globally at the end of Load.
        /// </summary>
        private static RDPConnectionTypeDescriptor rdpConnectionTypeDescriptor;

        #region Methods

        /// <summary>
        /// Any non-null connection whose type is not RemoteDesktop can log off. A RemoteDesktop
        /// connection can log off only when its embedded view exists, reports IsRDP and is
        /// connected. A null connection yields false.
        /// </summary>
        public static bool CanLogOff(Connection connection)
        {
            if ((connection != null) && connection.ConnectionType != ConnectionType.RemoteDesktop)
            {
                return true;
            }
            var embeddedView = EmbeddedViewService.GetEmbeddedView(connection);
            return connection != null && embeddedView != null && embeddedView.IsRDP && embeddedView.Connected;
        }

        /// <summary>
        /// A null connection is unsupported and the password hub type is always supported. Data
        /// entries, credentials, contacts, groups, session tools, documents and personal VPN
        /// entries are judged by their own managers from their type-specific payload. Any other
        /// type is supported only when Find yields a descriptor and SupportService accepts it.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            if (connection.ConnectionType == ConnectionType.DaldevelPasswordHub)
            {
                return true;
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.IsSupported(engine, connection.DataEntry);
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return CredentialTypeManager.IsSupported(engine, connection.Credentials);
            }

            if (connection.ConnectionType == ConnectionType.Meta)
            {
                return ContactTypeManager.IsSupported(connection.MetaInformation);
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.IsSupported(connection.GroupDetails);
            }

            if (connection.ConnectionType == ConnectionType.SessionTools)
            {
                return SessionToolTypeManager.IsSupported(engine, connection.Tools);
            }

            if (connection.ConnectionType == ConnectionType.ConnectionDocument)
            {
                return DocumentTypeManager.IsSupported(engine, connection.Document);
            }

            if (connection.ConnectionType == ConnectionType.PersonalVPN)
            {
                return VPNManager.IsSupported(engine, connection.VPN);
            }

            // Reached only by types without a dedicated manager above. Find(engine, connection)
            // passes the connection's own sub-type for these.
            var descriptor = Find(engine, connection);

            return descriptor != null && SupportService.IsSupported(descriptor);
        }

        /// <summary>
        /// Runs the same descriptor test for a bare type and sub-type, with no connection. None of
        /// the per-type managers used by the other overload are consulted, so a data entry, for
        /// example, is judged only by the descriptor Find returns for its type.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine, ConnectionType type, string subType)
        {
            var descriptor = Find(engine, type, subType);
            return descriptor != null && SupportService.IsSupported(descriptor);
        }

        private static void LoadUnsupported()
        {
        }

        #endregion Methods

        #region Constructors

        /// <summary>
        /// C# runs a static constructor once, before the first access to any static member. Every
        /// public method therefore sees the built-in registry already filled. Load must come first
        /// because it fills both lists.
        /// </summary>
        static ConnectionTypeManager()
        {
            Load();
            LoadUnsupported();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns a new array on each call, so a caller can iterate it while registrations
        /// continue, and changing the array does not change the registry.
        /// </summary>
        public static ConnectionConnectorDescriptor[] Connectors => connectors.ToArray();

        /// <summary>
        /// Also a fresh copy per call, in registration order, the same order Find scans within each
        /// type.
        /// </summary>
        public static ConnectionTypeDescriptor[] Descriptors => descriptors.ToArray();

        #endregion

        /// <summary>
        /// Appends the descriptor and marks the descriptor lookup stale so the next Find sees it. A
        /// null connector registers a type with no connector of its own, as Load does for the
        /// template group type. Otherwise the connector is first tied to this descriptor, because
        /// FindConnector groups and matches connectors through that Descriptor property. Then the
        /// connector is added and the connector lookup is marked stale. Only the two static lookups
        /// are reset here.
        /// </summary>
        public static void AddDescriptor(ConnectionTypeDescriptor descriptor, ConnectionConnectorDescriptor connectorDescriptor)
        {
            descriptors.Add(descriptor);
            // Dropping the lookup makes Find rebuild it from the whole list. The new descriptor
            // then sits after the earlier ones of the same type, so it is tried last among them.
            descriptorsLookup = null;
            if (connectorDescriptor == null)
            {
                return;
            }

            // Must come before the Add. The connector lookup is keyed by
            // Descriptor.ConnectionType, and the match calls Descriptor.IsOfType, so both need
            // this link in place.
            connectorDescriptor.Descriptor = descriptor;
            connectors.Add(connectorDescriptor);
            descriptorConnectorsLookup = null;
        }

        /// <summary>
        /// Does nothing when the result or its connection is missing. When the result carries an
        /// original connection ID that the engine can still find, the connector is chosen from that
        /// original entry's type and sub-type instead of the closed connection's. Otherwise the
        /// closed connection's own type and sub-type are used. When no connector matches, nothing
        /// is notified.
        /// </summary>
        public static void AfterClose(ConnectionEngine engine, ConnectionResult connectionResult)
        {
            if (connectionResult?.Connection == null)
            {
                return;
            }

            // Passed by ref, so the call can hand back a different engine. Every lookup below
            // works on the engine it leaves in place.
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var type = connectionResult.Connection.ConnectionType;
            var subType = connectionResult.Connection.ConnectionSubType;
            
            if (!string.IsNullOrEmpty(connectionResult.OriginalConnectionID))
            {
                // FindConnectionEx returns a pair whose second item is the connection. When the
                // engine no longer knows the ID, that item is null and the closed connection's
                // type is kept.
                var originalConnection = engine.FindConnectionEx(connectionResult.OriginalConnectionID).Item2;

                if (originalConnection != null)
                {
                    type = originalConnection.ConnectionType;
                    subType = originalConnection.ConnectionSubType;
                }
            }

            var connector = FindConnector(engine, type, subType);

            if (connector == null)
            {
                return;
            }

            // The connector gets the whole result, not only the connection used to choose it.
            connector.AfterClose(connectionResult);
        }

        /// <summary>
        /// Chooses the connector from the connection's own type and sub-type and forwards the
        /// connection to it. There is no original-ID redirect here, unlike AfterClose. A null
        /// connection or a type with no connector is ignored.
        /// </summary>
        public static void AfterConnect(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var connector = FindConnector(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (connector == null)
            {
                return;
            }

            connector.AfterConnect(connection);
        }

        /// <summary>
        /// Returns false for a null connection or when no descriptor matches. Otherwise the
        /// descriptor decides for this particular connection.
        /// </summary>
        public static bool CanCloseWithKillProcess(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return false;
            }

            return descriptor.CanCloseWithKillProcess(connection);
        }

        /// <summary>
        /// Falls back to a plain BaseConnectionOverride when no descriptor matches or the
        /// descriptor does not support overrides, so the fallback is never null.
        /// SupportUserSettings reads the same SupportConnectionOverrides flag.
        /// </summary>
        public static BaseConnectionOverride CreateConnectionOverride(ConnectionEngine engine, ConnectionType connectionType,
            string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            if (descriptor == null || !descriptor.SupportConnectionOverrides)
            {
                return new BaseConnectionOverride();
            }

            return descriptor.CreateConnectionOverride();
        }

        /// <summary>
        /// For data entries the sub-type is passed as empty, so all data entries share one
        /// descriptor whatever sub-type they store. A null connection yields null.
        /// </summary>
        public static ConnectionTypeDescriptor Find(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            return Find(engine, connection.ConnectionType,
                connection.ConnectionType == ConnectionType.DataEntry ? string.Empty : connection.ConnectionSubType);
        }

        /// <summary>
        /// Two-level lookup. The engine's own cache is asked first. On a miss, the static lookup is
        /// scanned for the first descriptor of this type whose IsOfType accepts the sub-type.
        /// ApplyEngine turns that descriptor into an engine-bound version, and AddConnectionType
        /// stores it and supplies the return value. When nothing matches, null is returned and
        /// nothing is cached, so a later call repeats the scan.
        /// </summary>
        public static ConnectionTypeDescriptor Find(ConnectionEngine engine, ConnectionType connectionType,
            string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            // Credentials, groups and data entries are keyed by type alone. Their sub-type is
            // blanked before both the cache key and IsOfType, so a Group stored with some sub-type
            // and a Group with none hit the same cache entry and the same descriptor.
            if (connectionType == ConnectionType.Credential || connectionType == ConnectionType.Group || connectionType == ConnectionType.DataEntry)
            {
                connectionSubType = string.Empty;
            }

            var descriptorCache = engine.Descriptor.FindConnectionType(connectionType, connectionSubType);

            if (descriptorCache != null)
            {
                return descriptorCache;
            }

            // Rebuilt lazily after AddDescriptor clears it. ToLookup keeps the list order inside
            // each group, so earlier registrations are tried first.
            if (descriptorsLookup == null)
            {
                descriptorsLookup = descriptors.ToLookup(d => d.ConnectionType, g => g);
            }

            // Local function that captures the normalized type and sub-type, so the blanked
            // sub-type is what IsOfType sees for the three types above.
            bool IsMatch(ConnectionTypeDescriptor connectionTypeDescriptor)
                => connectionTypeDescriptor.IsOfType(connectionType, connectionSubType);

            // Indexing a lookup with a type that has no descriptors gives an empty sequence rather
            // than an error, so an unknown type simply falls through to null.
            foreach (var ctd in descriptorsLookup[connectionType])
            {
                if (IsMatch(ctd))
                {
                    // The cache key is the normalized type and sub-type, the same key the cache
                    // check above used. The next call for this pair therefore returns the
                    // engine-bound instance directly.
                    return engine.Descriptor.AddConnectionType(connectionType, connectionSubType, ApplyEngine(engine, ctd));
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors Find for connectors. It blanks the sub-type for credentials, data entries and
        /// groups, asks the engine cache, then scans connectors whose descriptor has this type and
        /// accepts the sub-type. The match acts as a prototype: NewInstance makes a fresh
        /// connector, which is bound to the engine and cached per engine. Each engine thus gets its
        /// own connector while the registry keeps the prototype. No match returns null and caches
        /// nothing.
        /// </summary>
        public static ConnectionConnectorDescriptor FindConnector(ConnectionEngine engine, ConnectionType connectionType,
            string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connectionType == ConnectionType.Credential || connectionType == ConnectionType.DataEntry || connectionType == ConnectionType.Group)
            {
                connectionSubType = string.Empty;
            }

            var connectorCache = engine.Descriptor.FindConnectionConnector(connectionType, connectionSubType);

            if (connectorCache != null)
            {
                return connectorCache;
            }

            if (descriptorConnectorsLookup == null)
            {
                // Grouped by Descriptor.ConnectionType. This is why AddDescriptor must set
                // Descriptor before adding the connector; the IsMatch below reads the same
                // property.
                descriptorConnectorsLookup = connectors.ToLookup(d => d.Descriptor.ConnectionType, g => g);
            }

            bool IsMatch(ConnectionConnectorDescriptor connectorDescriptor)
                => connectorDescriptor.Descriptor.IsOfType(connectionType, connectionSubType);

            foreach (var ccd in descriptorConnectorsLookup[connectionType])
            {
                if (IsMatch(ccd))
                {
                    // The null-conditional skips LoadEngine if NewInstance yields null. The
                    // result, null or not, is still passed to the cache and returned.
                    connectorCache = ccd.NewInstance();
                    connectorCache?.LoadEngine(engine);
                    return engine.Descriptor.AddConnectionConnector(connectionType, connectionSubType, connectorCache);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns Unknown when no descriptor matches; otherwise the descriptor's category.
        /// </summary>
        public static ConnectionCategory GetConnectionCategory(ConnectionEngine engine, ConnectionType connectionType,
            string connectionSubType)
        {
            var descriptor = Find(engine, connectionType, connectionSubType);

            if (descriptor == null)
            {
                return ConnectionCategory.Unknown;
            }

            return descriptor.ConnectionCategory;
        }

        /// <summary>
        /// Pure type mapping that needs no engine. Credentials go under Credentials and session
        /// tools under Tools. Everything else, including a null connection, goes under Connections.
        /// </summary>
        public static ConnectionRootType GetConnectionRootType(Connection connection)
        {
            if (connection == null)
            {
                return ConnectionRootType.Connections;
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return ConnectionRootType.Credentials;
            }

            if (connection.ConnectionType == ConnectionType.SessionTools)
            {
                return ConnectionRootType.Tools;
            }

            return ConnectionRootType.Connections;
        }

        /// <summary>
        /// Credentials and groups have their connection strings built by their own managers, and
        /// other types by the descriptor. The result is null for a null connection or when no
        /// descriptor matches.
        /// </summary>
        public static DataConnectionString GetConnectionString(ConnectionEngine engine, Connection connection,
            bool resolving = true)
        {
            if (connection == null)
            {
                return null;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return CredentialTypeManager.GetConnectionString(connection);
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetConnectionString(engine, connection);
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return null;
            }

            return descriptor.GetConnectionString(connection);
        }

        /// <summary>
        /// Only the null check reads the connection. The mode comes from the global
        /// DefaultSessionAction option, so every non-null connection gets the same answer. Execute
        /// maps to External, and any option value not listed maps to Undefined.
        /// </summary>
        public static OpenConnectionMode GetDefaultAction(Connection connection)
        {
            if (connection == null)
            {
                return OpenConnectionMode.Undefined;
            }

            switch (OptionManager.Options.DefaultSessionAction)
            {
                case DefaultEntryAction.Embedded:
                    return OpenConnectionMode.Embedded;
                case DefaultEntryAction.Execute:
                    return OpenConnectionMode.External;
                case DefaultEntryAction.Tab:
                    return OpenConnectionMode.Tab;
                case DefaultEntryAction.Window:
                    return OpenConnectionMode.Window;
            }

            return OpenConnectionMode.Undefined;
        }

        /// <summary>
        /// Returns an empty string, not null, when no descriptor matches.
        /// </summary>
        public static string GetDefaultOS(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = Find(engine, connectionType, connectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.DefaultOS;
        }

        /// <summary>
        /// The as cast turns an engine of any other IConnectionEngine type into null before
        /// delegating.
        /// </summary>
        public static int GetDefaultPort(IConnectionEngine engine, Connection connection)
        {
            return GetDefaultPort(engine as ConnectionEngine, connection);
        }

        /// <summary>
        /// Returns 0 for a null connection or an unmatched type. Otherwise the descriptor works out
        /// the default port from the connection.
        /// </summary>
        public static int GetDefaultPort(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return 0;
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);
            if (descriptor == null)
            {
                return 0;
            }

            return descriptor.GetDefaultPort(connection);
        }

        /// <summary>
        /// Same mapping as GetDefaultAction, but driven by the DefaultVPNAction option.
        /// </summary>
        public static OpenConnectionMode GetDefaultVPNAction(Connection connection)
        {
            if (connection == null)
            {
                return OpenConnectionMode.Undefined;
            }

            switch (OptionManager.Options.DefaultVPNAction)
            {
                case DefaultEntryAction.Embedded:
                    return OpenConnectionMode.Embedded;
                case DefaultEntryAction.Execute:
                    return OpenConnectionMode.External;
                case DefaultEntryAction.Tab:
                    return OpenConnectionMode.Tab;
                case DefaultEntryAction.Window:
                    return OpenConnectionMode.Window;
            }

            return OpenConnectionMode.Undefined;
        }

        /// <summary>
        /// Unlike Find, this asks the type-specific manager for the types whose real kind lives in
        /// a nested payload: data entries, groups, credentials, contacts, session tools, documents,
        /// PAM secrets and providers, and sync entries. If that manager finds nothing, or the type
        /// is none of these, it falls back to Find on the connection's own type and sub-type.
        /// </summary>
        public static BaseConnectionTypeDescriptor GetDescriptor(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            BaseConnectionTypeDescriptor connectionTypeDescriptor = null;

            switch (connection.ConnectionType)
            {
                case ConnectionType.DataEntry:
                {
                        // A data entry with no type infos returns null at once and skips the Find
                        // fallback. Otherwise only the first info's type and sub-type are used,
                        // even when the entry holds several.
                        if (connection.DataEntry.ConnectionTypeInfos.Length == 0)
                        {
                            return null;
                        }

                        connectionTypeDescriptor = DataEntryConnectionTypeManager.Find(engine, connection.DataEntry.ConnectionTypeInfos[0].DataEntryConnectionType, connection.DataEntry.ConnectionTypeInfos[0].SubConnectionType);
                        break;
                    }

                case ConnectionType.Group:
                    connectionTypeDescriptor = GroupConnectionTypeManager.Find(connection.GroupDetails.GroupType, connection.GroupDetails.ConnectionSubType);
                    break;

                case ConnectionType.Credential:
                    connectionTypeDescriptor = CredentialTypeManager.Find(engine, connection.Credentials.CredentialType, connection.Credentials.ConnectionSubType);
                    break;

                case ConnectionType.Meta:
                    connectionTypeDescriptor = ContactTypeManager.Find(connection.MetaInformation.ContactType, connection.MetaInformation.ConnectionSubType);
                    break;

                case ConnectionType.SessionTools:
                    connectionTypeDescriptor = SessionToolTypeManager.Find(engine, connection.Tools.ConnectionType, connection.Tools.ConnectionSubType);
                    break;

                case ConnectionType.ConnectionDocument:
                    connectionTypeDescriptor = DocumentTypeManager.Find(engine, connection.Document.DocumentType, connection.Document.ConnectionSubType);
                    break;

                case ConnectionType.PamSecret:
                    connectionTypeDescriptor = PamTypeManager.Find(engine, connection);
                    break;

                case ConnectionType.PamProvider:
                    connectionTypeDescriptor = PamProviderTypeManager.Find(engine, connection);
                    break;

                case ConnectionType.ConnectionSync:
                    connectionTypeDescriptor = SyncTypeManager.Find(engine, connection.Sync.SyncType, connection.Sync.ConnectionSubType);
                    break;
            }

            // The ?? means a null from any branch above still gets the generic descriptor for the
            // top-level type.
            return connectionTypeDescriptor ?? Find(engine, connection.ConnectionType, connection.ConnectionSubType);
        }

        /// <summary>
        /// Returns -1 for a null connection. An SSH shell reports the source port of its first port
        /// forward, or -1 when it has none. Every other type reports HostPort as stored. For
        /// example, an SSH shell whose first forward has source port 1080 yields 1080, whatever its
        /// HostPort.
        /// </summary>
        public static int GetDynamicPort(Connection connection)
        {
            if (connection == null)
            {
                return -1;
            }

            if (connection.ConnectionType == ConnectionType.SSHShell)
            {
                if (ArrayUtils.IsNullOrEmpty(connection.Terminal.PortForwards))
                {
                    return -1;
                }

                return connection.Terminal.PortForwards[0].SourcePort;
            }

            return connection.HostPort;
        }

        /// <summary>
        /// When the host does not come from a plain value, HostTypeManager works it out, resolving
        /// names only if resolve is true, and the first item of its pair is the host. For a value
        /// host, groups and data entries use their own managers and other types use the descriptor.
        /// A null connection or no descriptor gives an empty string.
        /// </summary>
        public static string GetHost(ConnectionEngine engine, Connection connection, bool resolve = false)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.HostSourceMode != HostSourceMode.Value)
            {
                return HostTypeManager.GetHost(engine, connection, resolve).Item1;
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHost(connection);
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHost(engine, connection);
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetHost(connection);
        }

        /// <summary>
        /// Always returns an object, and an empty one for a null connection. Each branch resolves
        /// passwords first, then copies user name, domain, password and, where available,
        /// one-time-password settings into the object. Data entries and groups read from their
        /// managers; credential entries go through a resolver; PAM providers go through their
        /// manager with an empty domain. Other types use the descriptor and leave the object empty
        /// when none matches.
        /// </summary>
        public static CredentialInfo GetHostCredentialInfo(ConnectionEngine engine, Connection connection,
            Connection owner, CredentialRepositoryDestination destination, bool resolving = true, OpenConnectionParameter openConnectionParameters = null,
            CredentialResolveParameters resolveParameters = null)
        {
            var credentialInfo = new CredentialInfo();

            if (connection == null)
            {
                return credentialInfo;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                // Resolution runs before the three getters below, as in every branch here that
                // reads secrets.
                ActionService.ResolvePasswords(engine, connection, openConnectionParameters);

                credentialInfo.UserName = DataEntryConnectionTypeManager.GetHostUserName(connection);
                credentialInfo.Domain = DataEntryConnectionTypeManager.GetHostDomain(connection);
                credentialInfo.Password = DataEntryConnectionTypeManager.GetHostPassword(connection);

                // OTP settings are added only when the data entry includes the one-time-password
                // type and OtpHelper finds OTP data. This branch copies no current OTPCode.
                if (connection.DataEntry.HasType(DataEntryConnectionType.PasswordOneTime))
                {
                    var otpInfo = OtpHelper.GetOTPInfo(engine, connection, null, out _);
                    if (otpInfo != null)
                    {
                        credentialInfo.OTPAccountName = otpInfo.QRCodeAccountName;
                        credentialInfo.OTPApplicationName = otpInfo.QRCodeApplicationName;
                        credentialInfo.OTPKey = otpInfo.Key;
                        credentialInfo.OTPTimeStep = otpInfo.TimeStep;
                        // The code size and hash algorithm are converted through OtpHelper into
                        // the forms CredentialInfo holds.
                        credentialInfo.OTPCodeSize = OtpHelper.FromOTPCodeSize(otpInfo.CodeSize);
                        credentialInfo.OTPHashAlgorithm = OtpHelper.FromOTPHashAlgorithm(otpInfo.HashAlgorithm);
                    }
                }
            }
            else if (connection.ConnectionType == ConnectionType.Group)
            {
                ActionService.ResolvePasswords(engine, connection, openConnectionParameters);

                credentialInfo.UserName = GroupConnectionTypeManager.GetHostUserName(connection);
                credentialInfo.Domain = GroupConnectionTypeManager.GetHostDomain(connection);
                credentialInfo.Password = GroupConnectionTypeManager.GetHostPassword(connection);
            }
            else if (connection.ConnectionType == ConnectionType.Credential)
            {
                // Stays null in the non-resolving paths that copy stored values or skip
                // resolution, so the copy block below runs only after a resolve.
                CredentialResolver resolver = null;

                // A resolving call uses partial mode and passes the caller's owner, destination
                // and parameters. A non-resolving call for any credential type other than None
                // resolves nothing and returns an empty object.
                if (resolving)
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection, owner, destination,
                        CredentialResolveMode.Partial, true, resolveParameters, openConnectionParameters);
                }
                else if (connection.Credentials.CredentialType == CredentialResolverConnectionType.None)
                {
                    // If it is not a resolving call then we can probably return the prompted values, but
                    // we only do this when prompt for password.
                    if (connection.Credentials.PromptForPassword)
                    {
                        credentialInfo.UserName = connection.Credentials.UserName;
                        credentialInfo.Domain = connection.Credentials.Domain;
                        credentialInfo.Password = connection.Credentials.Password;

                        credentialInfo.OTPAccountName = connection.Credentials.OTPQRCodeAccountName;
                        credentialInfo.OTPApplicationName = connection.Credentials.OTPQRCodeApplicationName;
                        credentialInfo.OTPKey = connection.Credentials.OTPKey;
                        credentialInfo.OTPTimeStep = connection.Credentials.OTPTimeStep;
                        credentialInfo.OTPCodeSize = OtpHelper.FromOTPCodeSize(connection.Credentials.OTPCodeSize);
                        credentialInfo.OTPHashAlgorithm =
                            OtpHelper.FromOTPHashAlgorithm(connection.Credentials.OTPHashAlgorithm);
                    }
                    else
                    {
                        // Non-resolving and not prompting: it still resolves, but with the flag
                        // false and without the caller's resolve parameters.
                        resolver = CredentialTypeManager.ResolveCredentials(engine, connection, owner, destination,
                            CredentialResolveMode.Partial, false, null, openConnectionParameters);
                    }
                }

                if (resolver != null)
                {
                    // Reached only once a resolver exists, so the prompting path above returns its
                    // stored values without this resolution.
                    ActionService.ResolvePasswords(engine, connection, openConnectionParameters);

                    credentialInfo.UserName = resolver.UserName;
                    credentialInfo.Domain = resolver.Domain;
                    credentialInfo.Password = resolver.Password;

                    // Besides the names, the resolver supplies the description and the
                    // insecure-use, password-use and password-view permissions, which only this
                    // branch sets.
                    credentialInfo.Description = resolver.Description;
                    credentialInfo.CanUseInsecure = resolver.CanUseInsecure;
                    credentialInfo.CanUsePassword = resolver.CanUsePassword;
                    credentialInfo.CanViewPassword = resolver.CanViewPassword;

                    if (resolver.OTPInfo != null)
                    {
                        credentialInfo.OTPAccountName = resolver.OTPInfo.QRCodeAccountName;
                        credentialInfo.OTPApplicationName = resolver.OTPInfo.QRCodeApplicationName;
                        credentialInfo.OTPKey = resolver.OTPInfo.Key;
                        credentialInfo.OTPTimeStep = resolver.OTPInfo.TimeStep;
                        credentialInfo.OTPCodeSize = OtpHelper.FromOTPCodeSize(resolver.OTPInfo.CodeSize);
                        credentialInfo.OTPHashAlgorithm = OtpHelper.FromOTPHashAlgorithm(resolver.OTPInfo.HashAlgorithm);
                        // Only this branch and the descriptor branch below set the current OTP
                        // code.
                        credentialInfo.OTPCode = resolver.OTPInfo.Code;
                    }
                }
            }
            else if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                ActionManager.ResolvePasswords(engine, connection);
                credentialInfo.UserName = PamProviderTypeManager.GetHostUserName(engine, connection);
                // A PAM provider always reports an empty domain.
                credentialInfo.Domain = string.Empty;
                credentialInfo.Password = PamProviderTypeManager.GetHostPassword(engine, connection);
            }
            else
            {
                // For any other type, no descriptor means no resolution and an empty object.
                var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

                if (descriptor != null)
                {
                    ActionService.ResolvePasswords(engine, connection, openConnectionParameters);

                    credentialInfo.UserName = descriptor.GetHostUserName(connection);
                    credentialInfo.Domain = descriptor.GetHostDomain(connection);
                    credentialInfo.Password = descriptor.GetHostPassword(connection);

                    // OTP data is looked up for every descriptor-backed type, not only those known
                    // to carry it. A null result leaves the OTP fields unset.
                    var otpInfo = OtpHelper.GetOTPInfo(engine, connection, null, out _);
                    if (otpInfo != null)
                    {
                        credentialInfo.OTPCode = otpInfo.Code;
                        credentialInfo.OTPAccountName = otpInfo.QRCodeAccountName;
                        credentialInfo.OTPApplicationName = otpInfo.QRCodeApplicationName;
                        credentialInfo.OTPKey = otpInfo.Key;
                        credentialInfo.OTPTimeStep = otpInfo.TimeStep;
                        credentialInfo.OTPCodeSize = OtpHelper.FromOTPCodeSize(otpInfo.CodeSize);
                        credentialInfo.OTPHashAlgorithm = OtpHelper.FromOTPHashAlgorithm(otpInfo.HashAlgorithm);
                    }
                }
            }

            return credentialInfo;
        }

        /// <summary>
        /// Groups and data entries read the domain from their managers. A credential entry is
        /// resolved when resolving is true. When it is false, a None-type credential returns its
        /// stored domain if it prompts for a password and resolves otherwise, and any other
        /// credential type returns null. Other types use the descriptor, giving an empty string
        /// when none matches.
        /// </summary>
        public static string GetHostDomain(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostDomain(connection);
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostDomain(connection);
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialResolver resolver = null;

                if (resolving)
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection);
                }

                if (!resolving && connection.Credentials.CredentialType == CredentialResolverConnectionType.None)
                {
                    // If it is not a resolving call then we can probably return the prompted values, but
                    // we only do this when prompt for password.
                    if (connection.Credentials.PromptForPassword)
                    {
                        return connection.Credentials.Domain;
                    }
                    else
                    {
                        resolver = CredentialTypeManager.ResolveCredentials(engine, connection);
                    }
                }

                // Null rather than empty when no resolver was made, unlike the empty string the
                // other branches use.
                return resolver?.Domain;
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetHostDomain(connection);
        }

        /// <summary>
        /// Routed like GetHost for a value host, but it ignores HostSourceMode. Groups and data
        /// entries return their plain host; only descriptor-backed types give an extended form.
        /// </summary>
        public static string GetHostExtended(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHost(connection);
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHost(engine, connection);
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetHostExtended(connection);
        }

        /// <summary>
        /// Groups and data entries answer with host and port from their managers; other types give
        /// the descriptor's full host. The result is empty for null or no descriptor.
        /// </summary>
        public static string GetHostFull(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostWithPort(connection);
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostWithPort(engine, connection);
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetHostFull(connection);
        }

        /// <summary>
        /// The checks run in order. A non-empty dynamic credential value means no prompt. Any
        /// prompt flag, or a credential ID equal to Guid.Empty's text, means a prompt. A credential
        /// entry asks its own resolver. A static credential ID asks the built-in resolver it names.
        /// Any other ID is looked up, and the question is asked again of that source entry.
        /// </summary>
        public static bool GetHostHasPromptForCredentials(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (!string.IsNullOrEmpty(connection.CredentialDynamicValue))
            {
                return false;
            }

            // This Guid.Empty test reads the connection's own CredentialConnectionID for every
            // type, data entries included.
            if (connection.PromptCredentials || connection.Credentials.PromptForCredential || connection.Credentials.PromptForPassword ||
                connection.CredentialConnectionID == Guid.Empty.ToString())
            {
                return true;
            }

            bool isDataEntry = connection.ConnectionType == ConnectionType.DataEntry;
            // A data entry keeps its credential link on DataEntry; every other type keeps it on
            // the connection itself.
            string credentialId = isDataEntry ? connection.DataEntry.CredentialConnectionID : connection.CredentialConnectionID;

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                var resolver = CredentialTypeManager.GetResolver(engine, connection.Credentials);

                if (resolver == null)
                {
                    return false;
                }

                return resolver.HasPromptForCredentials(connection);
            }

            // Static IDs name built-in resolvers rather than entries, so they are not looked up in
            // the engine.
            if (Connection.IsStaticCredentialID(credentialId))
            {
                var resolver = GetStaticCredentialResolver(engine, connection, credentialId);
                return resolver != null && resolver.HasPromptForCredentials(connection);
            }

            // The pair's first item is the engine holding the source entry. The recursion
            // continues with that engine rather than the caller's.
            var source = engine.FindConnectionEx(credentialId);
            var sourceConnection = source.Item2;

            if (sourceConnection == null)
            {
                // An ID that names no entry the engine can find counts as no prompt.
                return false;
            }

            return GetHostHasPromptForCredentials(source.Item1, sourceConnection);
        }

        /// <summary>
        /// The built-in resolver a static credential ID names; null for an ID that names none,
        /// and for a private vault search of a data entry.
        /// </summary>
        public static CredentialResolver GetStaticCredentialResolver(ConnectionEngine engine, Connection connection, string credentialId)
        {
            // Any ID not listed leaves this null. Callers such as GetHostHasPromptForCredentials
            // read that as no prompt.
            CredentialResolver resolver = null;
            switch (credentialId)
            {
                case "0C0C8D0A-CE6D-40E7-84D0-343D488E2DBA":
                    // This ID reuses whatever resolver CredentialTypeManager picks for the
                    // connection's own credential settings. Every other case builds a specific
                    // resolver over connection.Credentials.
                    resolver = CredentialTypeManager.GetResolver(engine, connection.Credentials);
                    break;
                case "9F3C3BCF-068A-4927-B996-CA52154CAE3B":
                    resolver = new CredentialMyPersonalCredentialResolver(engine, connection.Credentials);
                    break;
                case "245A4245-48E7-4DF5-9C4C-11861D8E1F81":
                    resolver = new CredentialPersonalCredentialResolver(engine, connection.Credentials);
                    break;
                case "B87B29D9-9239-4D7B-86D8-9B53DCD3BA9F":
                    resolver = new CredentialNoneResolver(engine, connection.Credentials);
                    break;
                case "1310CF82-6FAB-4B7A-9EEA-3E2E451CA2CF":
                    resolver = new CredentialInheritedResolver(engine, connection.Credentials);
                    break;
                case "E2CC9029-CA3A-4308-BA54-16D5029BC8ED":
                    resolver = new CredentialParentResolver(engine, connection.Credentials);
                    break;
                case "88E4BE76-4C5B-4694-AA9C-D53B7E0FE0DC":
                    // Data entry entity should not be affected by personal name, connection id, etc.
                    if (connection.ConnectionType == ConnectionType.DataEntry)
                    {
                        return null;
                    }

                    // The search runs only when the connection's own credential link is this ID. A
                    // caller passing the ID for another reason skips the search and resolves
                    // against whatever PersonalConnectionID already holds.
                    if (connection.CredentialConnectionID == "88E4BE76-4C5B-4694-AA9C-D53B7E0FE0DC")
                    {
                        // Variables in the search string are replaced first, with the connection
                        // as context, and only credential entries are searched.
                        string credentialPrivateVaultSearchString = VariableManager.ReplaceVariables(engine, connection.CredentialPrivateVaultSearchString, connection, 0); 
                        var result = PrivateConnectionManager.FindConnectionIDByName(engine, new PrivateVaultSearchParameter { SearchString = credentialPrivateVaultSearchString, ConnectionTypes = new[] { ConnectionType.Credential } });
                        // Writes into the connection it was given, so this lookup changes the
                        // caller's object. A failed search stores null.
                        connection.PersonalConnectionID = result?.GetConnectionID();
                    }

                    // An empty or empty-GUID personal ID means nothing was found to resolve
                    // against, so the resolver finds no source and the user will be prompted.
                    resolver = new CredentialPersonalCredentialResolver(engine, connection.Credentials);
                    break;
                case "56EDBCA3-E76A-457B-8F6A-6B78F3D084CE":
                    resolver = new CredentialPAMCredentialResolver(engine, connection.Credentials);
                    break;
                case "0BCD4B51-1E29-4FCF-9B01-15684E1FA033":
                    resolver = new CredentialMyPrivilegedAccountResolver(engine, connection.Credentials);
                    break;
                case "96F36952-FA6D-42DF-BB25-3316A9CD9498":
                    resolver = new CredentialLinkedHostCredentialResolver(engine, connection.Credentials);
                    break;
            }

            return resolver;
        }

        /// <summary>
        /// Returns null for a null connection or an unmatched type. The engine is asserted inside
        /// Find, not here.
        /// </summary>
        public static OTPInfo GetHostOTP(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return null;
            }

            return descriptor.GetHostOTP(connection);
        }

        /// <summary>
        /// Contacts, groups, data entries and PAM providers answer through their managers without
        /// resolving. For credential entries, a resolving mode resolves in partial mode toward the
        /// connection password store. A non-resolving mode resolves only when the credential type
        /// supports password history, is not data source security and does not prompt; otherwise it
        /// yields null. Other types pass resolveMode on to the descriptor.
        /// </summary>
        public static string GetHostPassword(ConnectionEngine engine,
            Connection connection, CredentialResolveMode resolveMode = CredentialResolveMode.Partial)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            if (connection.ConnectionType == ConnectionType.Meta)
            {
                return ContactTypeManager.GetHostPassword(connection);
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostPassword(connection);
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostPassword(connection);
            }

            if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                return PamProviderTypeManager.GetHostPassword(engine, connection);
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialResolver resolver = null;
                // IsResolving reduces the requested mode to yes or no. The resolve below always
                // runs in Partial mode, whatever mode was asked.
                bool resolving = CredentialTypeManager.IsResolving(resolveMode);

                EngineCurrencyManager.AssertNotNull(ref engine, true);

                if (resolving)
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection, null,
                        CredentialRepositoryDestination.ConnectionPasswords, CredentialResolveMode.Partial, true);
                }

                if (!resolving && connection.Credentials.CredentialType != CredentialResolverConnectionType.DataSourceSecurity
                    && CredentialTypeManager.SupportPasswordHistory(connection.Credentials.CredentialType) && !connection.Credentials.PromptForPassword)
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection);
                }

                // Null, not empty, when no resolve took place.
                return resolver?.Password;
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetHostPassword(connection, resolveMode);
        }

        /// <summary>
        /// Returns 0 for a null connection but -1 when no descriptor matches, so callers can tell
        /// the two apart. Data entries use their manager.
        /// </summary>
        public static int GetHostPort(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return 0;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostPort(connection);
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return -1;
            }

            return descriptor.GetHostPort(connection);
        }

        /// <summary>
        /// Descriptor only: no type has its own manager here, so credentials, groups and data
        /// entries go through whatever Find returns for their type.
        /// </summary>
        public static string GetHostUrl(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetHostUrl(connection);
        }

        /// <summary>
        /// Routed like GetHostUrl, but reads the descriptor's main URL.
        /// </summary>
        public static string GetHostUrlMain(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetHostUrlMain(connection);
        }

        /// <summary>
        /// Same shape as GetHostDomain, with PAM providers also sent to their manager. The engine
        /// is asserted before the null check, so the assertion runs even for a null connection.
        /// </summary>
        public static string GetHostUserName(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection == null)
            {
                return string.Empty;
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostUserName(connection);
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostUserName(connection);
            }

            if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                return PamProviderTypeManager.GetHostUserName(engine, connection);
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialResolver resolver = null;

                if (resolving)
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection);
                }

                if (!resolving && connection.Credentials.CredentialType == CredentialResolverConnectionType.None)
                {
                    // If it is not a resolving call then we can probably return the prompted values, but
                    // we only do this when prompt for password.
                    if (connection.Credentials.PromptForPassword)
                    {
                        return connection.Credentials.UserName;
                    }
                    else
                    {
                        resolver = CredentialTypeManager.ResolveCredentials(engine, connection);
                    }
                }

                // Null when no resolver was made, as in GetHostDomain.
                return resolver?.UserName;
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetHostUserName(connection);
        }

        /// <summary>
        /// Routed like GetHostFull: groups and data entries use their managers' host-with-port, and
        /// other types use the descriptor.
        /// </summary>
        public static string GetHostWithPort(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostWithPort(connection);
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostWithPort(engine, connection);
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetHostWithPort(connection);
        }

        /// <summary>
        /// The descriptor's parameter text has surrounding white space trimmed. Null or empty text
        /// comes back unchanged, so the result can be null.
        /// </summary>
        public static string GetParameterValue(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }
            // No connection type gets special handling here; every type goes to its descriptor.
            var result = descriptor.GetParameter(connection);
            if (!string.IsNullOrEmpty(result))
            {
                result = result.Trim();
            }

            return result;
        }

        /// <summary>
        /// Credential entries keep their key in the credential manager; other types ask the
        /// descriptor. Null means no key, no descriptor or a null connection.
        /// </summary>
        public static DataPrivateKey GetPrivateKey(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            if (connection == null)
            {
                return null;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return CredentialTypeManager.GetPrivateKey(connection);
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return null;
            }

            return descriptor.GetPrivateKey(connection);
        }

        /// <summary>
        /// Returns null for a null connection; otherwise the same ID the type-and-sub-type overload
        /// builds.
        /// </summary>
        public static string GetTypeID(Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            return GetTypeID(connection.ConnectionType, connection.ConnectionSubType);
        }

        /// <summary>
        /// Joins the enum name and sub-type with no separator. RemoteDesktop with a null or empty
        /// sub-type gives "RemoteDesktop", and with sub-type "A" gives "RemoteDesktopA".
        /// </summary>
        public static string GetTypeID(ConnectionType connectionType, string connectionSubType)
        {
            if (string.IsNullOrEmpty(connectionSubType))
            {
                return connectionType.ToString();
            }

            return connectionType.ToString() + connectionSubType;
        }

        /// <summary>
        /// Uses GetDescriptor rather than Find, so the name reflects the nested kind of a data
        /// entry, group, credential and so on. A null connection makes GetDescriptor return null,
        /// which gives an empty string.
        /// </summary>
        public static string GetTypeName(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = GetDescriptor(engine, connection);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.TypeName(connection);
        }

        /// <summary>
        /// A data entry's URL is its UrlMain, read directly; other types use the descriptor.
        /// </summary>
        public static string GetUrl(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return connection.DataEntry.UrlMain;
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return string.Empty;
            }

            return descriptor.GetUrl(connection);
        }

        public static bool IsPlatformSupported(ConnectionType connectionType, string connectionSubType)
        {
            return true;
        }

        /// <summary>
        /// A set EnableWebBrowserExtension flag forces InternalBrowser whatever mode is stored.
        /// Otherwise the stored mode is used, and Default is replaced by the engine-wide default
        /// from WebBrowserManager.
        /// </summary>
        public static WebBrowserExtensionMode GetWebBrowserExtensionMode(ConnectionEngine engine,
            WebConnection webConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (webConnection.EnableWebBrowserExtension)
            {
                return WebBrowserExtensionMode.InternalBrowser;
            }

            var mode = webConnection.WebBrowserExtensionMode;

            if (webConnection.WebBrowserExtensionMode == WebBrowserExtensionMode.Default)
            {
                mode = WebBrowserManager.GetDefaultWebBrowserExtensionMode(engine);
            }

            return mode;
        }

        /// <summary>
        /// Here the flag works the other way round: when WebEnableWebBrowserExtension is off, the
        /// mode is Disabled. When it is on, a non-Default mode is returned as stored, and Default
        /// falls back to the engine-wide default.
        /// </summary>
        public static WebBrowserExtensionMode GetWebBrowserExtensionMode(ConnectionEngine engine,
            DataEntryConnection dataEntryConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (!dataEntryConnection.WebEnableWebBrowserExtension)
            {
                return WebBrowserExtensionMode.Disabled;
            }

            var mode = dataEntryConnection.WebBrowserExtensionMode;

            if (mode != WebBrowserExtensionMode.Default)
            {
                return mode;
            }

            return WebBrowserManager.GetDefaultWebBrowserExtensionMode(engine);
        }

        /// <summary>
        /// Returns false for a null connection but true when no descriptor matches, so an unmatched
        /// type does not block opening. Otherwise the descriptor prepares the connection and
        /// reports the outcome.
        /// </summary>
        public static bool PrepareCustomOpen(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return true;
            }

            return descriptor.PrepareCustomOpen(connection);
        }

        /// <summary>
        /// Returns null and registers nothing for a null add-on or one whose AddOnID is Guid.Empty.
        /// Otherwise it wraps the add-on in a descriptor paired with a new add-on connector and
        /// registers both through AddDescriptor. Registering the same add-on twice adds two
        /// descriptors, and Find then prefers the first.
        /// </summary>
        public static AddOnConnectionTypeDescriptor RegisterAddOn(ISessionAddOn sessionAddOn, bool isAddOn)
        {
            if (sessionAddOn == null || sessionAddOn.AddOnID == Guid.Empty)
            {
                return null;
            }

            var sessionAddOnTypeDescriptor = new AddOnConnectionTypeDescriptor(sessionAddOn)
            {
                IsAddOn = isAddOn
            };
          
            AddDescriptor(sessionAddOnTypeDescriptor, new AddOnConnectionConnectorDescriptor());

            return sessionAddOnTypeDescriptor;
        }

        /// <summary>
        /// Credentials and groups have their connection strings stored by their own managers,
        /// matching GetConnectionString. Other types use the descriptor. A null connection or an
        /// unmatched type is ignored.
        /// </summary>
        public static void SetConnectionString(ConnectionEngine engine, Connection connection,
            DataConnectionString connectionString)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialTypeManager.SetConnectionString(connection, connectionString);
                return;
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetConnectionString(connection, connectionString);
                return;
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return;
            }

            descriptor.SetConnectionString(connection, connectionString);
        }

        /// <summary>
        /// The connection must not be null, because its type is read first. Groups are handled by
        /// their manager without asserting the engine; other types by the descriptor. An unmatched
        /// type is ignored.
        /// </summary>
        public static void SetHost(ConnectionEngine engine, Connection connection, string host)
        {
            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHost(connection, host);
            }
            else
            {
                EngineCurrencyManager.AssertNotNull(ref engine, true);
                var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

                if (descriptor == null)
                {
                    return;
                }

                descriptor.SetHost(connection, host);
            }
        }

        /// <summary>
        /// Same routing as SetHost, writing the domain instead.
        /// </summary>
        public static void SetHostDomain(ConnectionEngine engine, Connection connection, string domain)
        {
            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHostDomain(connection, domain);
            }
            else
            {
                EngineCurrencyManager.AssertNotNull(ref engine, true);
                var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

                if (descriptor == null)
                {
                    return;
                }

                descriptor.SetHostDomain(connection, domain);
            }
        }

        /// <summary>
        /// For a group, the value is stored as host with port, the same call SetHostWithPort makes
        /// for groups.
        /// </summary>
        public static void SetHostFull(ConnectionEngine engine, Connection connection, string host)
        {
            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHostWithPort(connection, host);
            }
            else
            {
                EngineCurrencyManager.AssertNotNull(ref engine, true);
                var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

                if (descriptor == null)
                {
                    return;
                }

                descriptor.SetHostFull(connection, host);
            }
        }

        /// <summary>
        /// Descriptor only, with no per-type manager. An unmatched type is ignored.
        /// </summary>
        public static void SetHostOTP(ConnectionEngine engine, Connection connection, OTPInfo otpInfo)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return;
            }

            descriptor.SetHostOTP(connection, otpInfo);
        }

        /// <summary>
        /// Converts the secure string to a plain string with FromSecureString and delegates to the
        /// string overload.
        /// </summary>
        public static bool SetHostPassword(ConnectionEngine engine, Connection connection, SecureString password)
        {
            return SetHostPassword(engine, connection, password.FromSecureString());
        }

        /// <summary>
        /// Groups and PAM providers store the password through their managers. Other types use the
        /// descriptor, and false is returned when none matches, so the result tells whether a
        /// handler accepted the password.
        /// </summary>
        public static bool SetHostPassword(ConnectionEngine engine, Connection connection, string password)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.SetHostPassword(connection, password);
            }

            if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                return PamProviderTypeManager.SetHostPassword(engine, connection, password);
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return false;
            }

            return descriptor.SetHostPassword(connection, password);
        }

        /// <summary>
        /// Descriptor only. An unmatched type leaves the port unchanged.
        /// </summary>
        public static void SetHostPort(ConnectionEngine engine, Connection connection, int port)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return;
            }

            descriptor.SetHostPort(connection, port);
        }

        /// <summary>
        /// A value host is returned as GetHost gives it. For any other source mode, PrepareHost
        /// runs on the object returned by Copy rather than on the caller's connection, and the host
        /// name is then extracted from that prepared copy.
        /// </summary>
        public static string GetHostResolved(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            if (connection.HostSourceMode == HostSourceMode.Value)
            {
                return GetHost(engine, connection);
            }

            var cloneConnection = connection.Copy();

            HostTypeManager.PrepareHost(engine, cloneConnection);

            return ConnectionManager.ExtractHostName(engine, cloneConnection);
        }

        /// <summary>
        /// Descriptor only, mirroring GetHostUrl.
        /// </summary>
        public static void SetHostUrl(ConnectionEngine engine, Connection connection, string url)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return;
            }

            descriptor.SetHostUrl(connection, url);
        }

        /// <summary>
        /// Groups and PAM providers store the user name through their managers; other types use the
        /// descriptor. An unmatched type is ignored.
        /// </summary>
        public static void SetHostUserName(ConnectionEngine engine, Connection connection, string userName)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHostUserName(connection, userName);
            }
            else if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                PamProviderTypeManager.SetHostUserName(engine, connection, userName);
            }
            else
            {
                var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

                if (descriptor == null)
                {
                    return;
                }

                descriptor.SetHostUserName(connection, userName);
            }
        }

        /// <summary>
        /// Groups store through their manager and other types through the descriptor, the
        /// counterpart of GetHostWithPort.
        /// </summary>
        public static void SetHostWithPort(ConnectionEngine engine, Connection connection, string host)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHostWithPort(connection, host);
            }
            else
            {
                var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

                if (descriptor == null)
                {
                    return;
                }

                descriptor.SetHostWithPort(connection, host);
            }
        }

        /// <summary>
        /// The engine is asserted before the null check. Credential entries keep their key in the
        /// credential manager, matching GetPrivateKey.
        /// </summary>
        public static void SetPrivateKey(ConnectionEngine engine, Connection connection, DataPrivateKey privateKey)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection == null)
            {
                return;
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialTypeManager.SetPrivateKey(connection, privateKey);
                return;
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            if (descriptor == null)
            {
                return;
            }

            descriptor.SetPrivateKey(connection, privateKey);
        }

        /// <summary>
        /// True only when a descriptor matches and its flag is set, as for the other flag queries
        /// below.
        /// </summary>
        public static bool SupportAfterDisconnectEvent(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportAfterDisconnectEvent;
        }

        /// <summary>
        /// Decided by type alone, without a descriptor. Documents always support attached
        /// documents; credentials support them only when they are document credentials. The ?.
        /// makes a credential without a Credentials object give false.
        /// </summary>
        public static bool SupportAttachedDocument(Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            if (connection.ConnectionType == ConnectionType.ConnectionDocument)
            {
                return true;
            }

            if (connection.ConnectionType == ConnectionType.Credential && connection.Credentials?.CredentialType == CredentialResolverConnectionType.DVLSDocumentCredential)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks up the descriptor by type and sub-type only, so batch editing is decided per type
        /// and never per connection.
        /// </summary>
        public static bool SupportBatchEdit(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportBatchEdit;
        }

        /// <summary>
        /// False for null and for entries from an external repository. Groups support connection
        /// strings only as database groups, and credentials only as connection-string credentials.
        /// These match the types whose strings GetConnectionString and SetConnectionString hand to
        /// those managers.
        /// </summary>
        public static bool SupportConnectionString(ConnectionEngine engine, Connection connection)
        {
            if (connection == null || connection.IsExternalRepository)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return connection.GroupDetails.GroupType == GroupConnectionType.Database;
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return connection.Credentials.CredentialType == CredentialResolverConnectionType.CredentialConnectionString;
            }

            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            return descriptor != null && descriptor.SupportConnectionString;
        }

        /// <summary>
        /// Like the flag queries that follow, this answers false both when the type is unknown and
        /// when the descriptor lacks the feature.
        /// </summary>
        public static bool SupportConsole(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportConsole;
        }

        public static bool SupportCredentialRepository(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportCredentialRepository;
        }

        public static bool SupportCredentials(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportCredentials;
        }

        public static bool SupportCustomOpen(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportCustomOpen;
        }

        /// <summary>
        /// False for null and for external-repository entries. Documents ask DocumentTypeManager.
        /// Every other type goes to the overload below with the connection's SubMode.
        /// </summary>
        public static bool SupportEmbedded(ConnectionEngine engine, Connection connection)
        {
            if (connection == null || connection.IsExternalRepository)
            {
                return false;
            }

            if (connection.ConnectionType == ConnectionType.ConnectionDocument)
            {
                return DocumentTypeManager.SupportEmbedded(engine, connection);
            }

            return ConnectionTypeManager.SupportEmbedded(engine, connection.ConnectionType, connection.ConnectionSubType, connection.SubMode);
        }

        /// <summary>
        /// A positive subMode asks the descriptor about that sub-mode specifically; zero or
        /// negative reads the general SupportEmbedded flag. For example, subMode 2 calls
        /// SupportEmbeddedInSubMode(2) and ignores the general flag.
        /// </summary>
        public static bool SupportEmbedded(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, int subMode)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);
            if (subMode > 0)
            {
                return descriptor != null && descriptor.SupportEmbeddedInSubMode(subMode);
            }

            return descriptor != null && descriptor.SupportEmbedded;
        }

        /// <summary>
        /// Same routing as SupportEmbedded, for external launch.
        /// </summary>
        public static bool SupportExternal(ConnectionEngine engine, Connection connection)
        {
            if (connection == null || connection.IsExternalRepository)
            {
                return false;
            }

            if (connection.ConnectionType == ConnectionType.ConnectionDocument)
            {
                return DocumentTypeManager.SupportExternal(engine, connection);
            }

            return ConnectionTypeManager.SupportExternal(engine, connection.ConnectionType, connection.ConnectionSubType, connection.SubMode);
        }

        /// <summary>
        /// A positive subMode asks the descriptor about that sub-mode; otherwise the general
        /// SupportExternal flag decides.
        /// </summary>
        public static bool SupportExternal(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, int subMode)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            var descriptor = Find(engine, connectionType, connectionSubType);
            if (subMode > 0)
            {
                return descriptor != null && descriptor.SupportExternalInSubMode(subMode);
            }

            return descriptor != null && descriptor.SupportExternal;
        }

        /// <summary>
        /// Both the type-level SupportLogoff flag and the per-connection check must pass. The
        /// second is evaluated only when the first holds.
        /// </summary>
        public static bool SupportForceLogOff(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            return descriptor != null && descriptor.SupportLogoff && descriptor.SupportForceLogOff(connection);
        }

        public static bool SupportFullScreen(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportFullscreen;
        }

        public static bool SupportHostRepository(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportHostRepository;
        }

        public static bool SupportKeepTabOpenedOnDisconnect(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportKeepTabOpenedOnDisconnect;
        }

        /// <summary>
        /// A null application is passed on as is, leaving its meaning to the descriptor.
        /// </summary>
        public static bool SupportLinkableVPN(ConnectionEngine engine, Connection connection, VPNApplication? application = null)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            return descriptor != null && descriptor.SupportLinkableVPN(connection, application);
        }

        /// <summary>
        /// Returns None when no descriptor matches or the type cannot be embedded at all; only then
        /// is the descriptor's embedded log-close mode returned.
        /// </summary>
        public static ConnectionLogCloseMode SupportLogCloseEmbedded(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            if (descriptor == null)
            {
                return ConnectionLogCloseMode.None;
            }

            if (!descriptor.SupportEmbedded)
            {
                return ConnectionLogCloseMode.None;
            }

            return descriptor.SupportLogCloseEmbedded;
        }

        /// <summary>
        /// Returns None when no descriptor matches or the type cannot run externally; otherwise the
        /// descriptor's external log-close mode.
        /// </summary>
        public static ConnectionLogCloseMode SupportLogCloseExternal(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            if (descriptor == null)
            {
                return ConnectionLogCloseMode.None;
            }

            if (!descriptor.SupportExternal)
            {
                return ConnectionLogCloseMode.None;
            }

            return descriptor.SupportLogCloseExternal;
        }

        /// <summary>
        /// Takes a connection but reads only its type and sub-type; the answer is the descriptor's
        /// flag.
        /// </summary>
        public static bool SupportNavigateTo(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);

            return descriptor != null && descriptor.SupportNavigateTo;
        }

        public static bool SupportLogOff(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportLogoff;
        }

        public static bool SupportNetworkScan(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportNetworkScan;
        }

        public static bool SupportNoConsole(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportNoConsole;
        }

        public static bool SupportNoCredentialLogon(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportNoCredentialLogon;
        }

        /// <summary>
        /// Every connection must support logon without credentials. One failure returns false at
        /// once, an empty array gives true, and a null array gives false.
        /// </summary>
        public static bool SupportNoCredentialLogon(ConnectionEngine engine, Connection[] connections)
        {
            if (connections == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            foreach (var connection in connections)
            {
                if (SupportNoCredentialLogon(engine, connection.ConnectionType, connection.ConnectionSubType) == false)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool SupportOpen(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportOpen;
        }

        public static bool SupportParentHypervisorHost(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportParentHypervisorHost;
        }

        public static bool SupportPing(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportPing;
        }

        public static bool SupportPreConnect(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportPreConnect;
        }

        public static bool SupportReconnectEmbedded(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportReconnectEmbedded;
        }

        /// <summary>
        /// The connection must not be null, since its ID is read first. Because &amp;&amp;
        /// short-circuits, the data source's PAM flag is read only after every type check passes.
        /// </summary>
        public static bool SupportsAdvancedPowershellSettings(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            // Only when the data source's PAM flag is set, and never for the default PAM PowerShell
            // settings entry or root, group and PAM types.
            return connection.ID != HubPamSubDataSource.DefaultPAMPowerShellSettingsId
                && !ConnectionDefinitionManager.IsRootType(connection, false)
                && !ConnectionDefinitionManager.IsGroupType(connection, false)
                && !ConnectionDefinitionManager.IsPamType(connection, false)
                && !ConnectionDefinitionManager.IsPamProviderType(connection, false)
                && !ConnectionDefinitionManager.IsPamScriptConfigurationType(connection, false)
                && engine.DataSource.Pam.IsAdvancedPowerShellSettingsSupported;
        }

        /// <summary>
        /// Decided by type alone. Groups and the password hub always qualify. Remote desktop and
        /// VNC qualify whether launched externally or not. Telnet and the SSH-based types qualify
        /// only when not external; for example, SSHShell with isExternal true gives false. Every
        /// other type gives false.
        /// </summary>
        public static bool SupportSecureGatewayUsage(ConnectionType connectionType, bool isExternal)
        {
            switch (connectionType)
            {
                case ConnectionType.Group:
                case ConnectionType.DaldevelPasswordHub:
                    return true;
            }

            switch (connectionType)
            {
                case ConnectionType.RemoteDesktop:
                case ConnectionType.VNC:
                    return true;
                case ConnectionType.Telnet:
                case ConnectionType.SSHShell:
                case ConnectionType.PuttyNG:
                case ConnectionType.SSHTunnel:
                case ConnectionType.SSHPortForward:
                    return !isExternal;
                default:
                    return false;
            }
        }

        /// <summary>
        /// One VNC sub-type is excluded by its exact sub-type string before the descriptor flag is
        /// consulted. Find still runs first, so that sub-type is looked up and cached all the same.
        /// </summary>
        public static bool SupportSessionRecording(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            if (connectionType == ConnectionType.VNC && connectionSubType == "UltraVNC")
            {
                return false;
            }

            return descriptor != null && descriptor.SupportSessionRecording;
        }

        /// <summary>
        /// Data entries and groups always support user settings, without an engine or descriptor.
        /// Other types follow SupportConnectionOverrides, the flag CreateConnectionOverride also
        /// checks.
        /// </summary>
        public static bool SupportUserSettings(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            if (connectionType == ConnectionType.DataEntry)
            {
                return true;
            }

            if (connectionType == ConnectionType.Group)
            {
                return true;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var descriptor = Find(engine, connectionType, connectionSubType);

            return descriptor != null && descriptor.SupportConnectionOverrides;
        }

        internal static ConnectionTypeDescriptor ApplyEngine(ConnectionEngine engine, ConnectionTypeDescriptor descriptor)
        {
            // Only core connection type can load engine
            // No need for those built from add-ons
            if (descriptor is not ConnectionTypeCoreDescriptor coreDescriptor)
            {
                return descriptor;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);
            // A fresh instance per call keeps the registered prototype unbound, so each engine
            // caches its own descriptor loaded with its own engine.
            coreDescriptor = (ConnectionTypeCoreDescriptor)coreDescriptor.NewInstance();
            coreDescriptor.LoadEngine(engine);
            return coreDescriptor;
        }

        private static void Load()
        {
            // Already load types and connectors.
            if (rdpConnectionTypeDescriptor != null)
            {
                return;
            }

            // Don't change the order
            rdpConnectionTypeDescriptor = new RDPConnectionTypeDescriptor();
            // RDP is registered first and kept in the field that guards re-entry, so a second Load
            // returns before registering anything again.
            AddDescriptor(rdpConnectionTypeDescriptor, new RDPConnectionConnectorDescriptor());
            AddDescriptor(new VNCConnectionTypeDescriptor(), new VNCConnectionConnectorDescriptor());
            AddDescriptor(new AppleRemoteDesktopConnectionTypeDescriptor(), new AppleRemoteDesktopConnectionConnectorDescriptor());
            AddDescriptor(new BeyondTrustAdminSessionConnectionTypeDescriptor(), new BeyondTrustAdminSessionConnectionConnectorDescriptor());
            AddDescriptor(new BeyondTrustPasswordSafeConnectionTypeDescriptor(), new BeyondTrustPasswordSafeConnectionConnectorDescriptor());
            AddDescriptor(new BeyondTrustPasswordSafeConsoleConnectionTypeDescriptor(), new BeyondTrustPasswordSafeConsoleConnectionConnectorDescriptor());
            AddDescriptor(new CommandLineConnectionTypeDescriptor(), new CommandLineConnectionConnectorDescriptor());
            AddDescriptor(new CyberArkDashboardConnectionTypeDescriptor(), new CyberArkDashboardConnectionConnectorDescriptor());
            AddDescriptor(new CyberArkPSMConnectionTypeDescriptor(), new CyberArkPSMConnectionConnectorDescriptor());
            AddDescriptor(new CyberArkPSMProxyConnectionTypeDescriptor(), new CyberArkPSMProxyConnectionConnectorDescriptor());
            AddDescriptor(new CyberArkJumpConnectionTypeDescriptor(), new CyberArkJumpConnectionConnectorDescriptor());
            AddDescriptor(new DVLSPamDashboardConnectionTypeDescriptor(), new DVLSPamDashboardConnectionConnectorDescriptor());
            AddDescriptor(new WebBrowserConnectionTypeDescriptor(), new WebBrowserConnectionConnectorDescriptor());
            AddDescriptor(new TeamViewerConnectionTypeDescriptor(), new TeamViewerConnectionConnectorDescriptor());
            AddDescriptor(new LogMeInConnectionTypeDescriptor(), new LogMeInConnectionConnectorDescriptor());
            AddDescriptor(new CitrixWebConnectionTypeDescriptor(), new CitrixWebConnectionConnectorDescriptor());
            AddDescriptor(new PuttyConnectionTypeDescriptor(), new PuttyConnectionConnectorDescriptor());
            AddDescriptor(new FtpConnectionTypeDescriptor(), new FtpConnectionConnectorDescriptor());
            AddDescriptor(new CitrixConnectionTypeDescriptor(), new CitrixConnectionConnectorDescriptor());
            AddDescriptor(new VirtualPCConnectionTypeDescriptor(), new VirtualPCConnectionConnectorDescriptor());
            AddDescriptor(new WindowsVirtualPCConnectionTypeDescriptor(), new WindowsVirtualPCConnectionConnectorDescriptor());
            AddDescriptor(new VMwareConnectionTypeDescriptor(), new VMwareConnectionConnectorDescriptor());
            AddDescriptor(new MsSQLServerConsoleConnectionTypeDescriptor(), new MsSQLServerConsoleConnectionConnectorDescriptor());
            AddDescriptor(new HyperVConsoleConnectionTypeDescriptor(), new HyperVConsoleConnectionConnectorDescriptor());
            AddDescriptor(new XenServerConsoleConnectionTypeDescriptor(), new XenServerConsoleConnectionConnectorDescriptor());
            AddDescriptor(new VMwareConsoleConnectionTypeDescriptor(), new VMwareConsoleConnectionConnectorDescriptor());
            AddDescriptor(new HostConnectionTypeDescriptor(), new HostConnectionConnectorDescriptor());
            AddDescriptor(new GatewayConnectionTypeDescriptor(), new GatewayConnectionConnectorDescriptor());
            AddDescriptor(new XWindowConnectionTypeDescriptor(), new XWindowConnectionConnectorDescriptor());
            AddDescriptor(new DamewareConnectionTypeDescriptor(), new DamewareConnectionConnectorDescriptor());
            AddDescriptor(new RadminConnectionTypeDescriptor(), new RadminConnectionConnectorDescriptor());
            AddDescriptor(new PCAnywhereConnectionTypeDescriptor(), new PCAnywhereConnectionConnectorDescriptor());
            // This type is paired with a deprecated connector descriptor rather than one of its
            // own.
            AddDescriptor(new RemoteAssistanceConnectionTypeDescriptor(), new DeprecatedConnectionConnectorDescriptor());
            AddDescriptor(new VPNConnectionTypeDescriptor(), new VPNConnectionConnectorDescriptor());
            AddDescriptor(new VirtualBoxConnectionTypeDescriptor(), new VirtualBoxConnectionConnectorDescriptor());
            AddDescriptor(new GroupTypeDescriptor(), new GroupConnectorDescriptor());
            AddDescriptor(new RootTypeDescriptor(), new RootConnectorDescriptor());
            AddDescriptor(new CredentialTypeDescriptor(), new CredentialConnectorDescriptor());
            AddDescriptor(new ConnectionDocumentTypeDescriptor(), new ConnectionDocumentConnectorDescriptor());
            AddDescriptor(new ContactDescriptor(), new ContactConnectorDescriptor());
            AddDescriptor(new DataEntryDescriptor(), new DataEntryConnectorDescriptor());
            AddDescriptor(new HpRGSConnectionTypeDescriptor(), new HpRGSConnectionConnectorDescriptor());
            AddDescriptor(new DropBoxExplorerConnectionTypeDescriptor(), new DropBoxExplorerConnectionConnectorDescriptor());
            AddDescriptor(new S3ConnectionTypeDescriptor(), new S3ConnectionConnectorDescriptor());
            AddDescriptor(new DataReportConnectionTypeDescriptor(), new DataReportConnectionConnectorDescriptor());
            AddDescriptor(new DatabaseConnectionTypeDescriptor(), new DatabaseConnectionConnectorDescriptor());
            AddDescriptor(new InventoryReportConnectionTypeDescriptor(), new InventoryReportConnectionConnectorDescriptor());
            AddDescriptor(new ITermConnectionTypeDescriptor(), new ITermConnectionConnectorDescriptor());
            AddDescriptor(new JumpDesktopConnectionTypeDescriptor(), new JumpDesktopConnectionConnectorDescriptor());
            AddDescriptor(new PowerShellConnectionTypeDescriptor(), new PowerShellConnectionConnectorDescriptor());
            AddDescriptor(new EntraIDConsoleConnectionTypeDescriptor(), new EntraIDConsoleConnectionConnectorDescriptor());
            AddDescriptor(new GoogleWorkspaceConnectionTypeDescriptor(), new GoogleWorkspaceConnectionConnectorDescriptor());
            AddDescriptor(new IntelAMTConnectionTypeDescriptor(), new IntelAMTConnectionConnectorDescriptor());          
            AddDescriptor(new AzureConnectionTypeDescriptor(), new AzureConnectionConnectorDescriptor());
            AddDescriptor(new ScreenConnectConnectionTypeDescriptor(), new ScreenConnectConnectionConnectorDescriptor());
            AddDescriptor(new AzureTableStorageConnectionTypeDescriptor(), new AzureTableStorageConnectionConnectorDescriptor());
            AddDescriptor(new AwsConsoleConnectionTypeDescriptor(), new AwsConsoleConnectionConnectorDescriptor());
            AddDescriptor(new OneDriveExplorerConnectionTypeDescriptor(), new OneDriveExplorerConnectionConnectorDescriptor());
            AddDescriptor(new SNMPReportConnectionTypeDescriptor(), new SNMPReportConnectionConnectorDescriptor());
            AddDescriptor(new SessionToolDescriptor(), new SessionToolConnectorDescriptor());
            AddDescriptor(new ActiveDirectoryConsoleConnectionTypeDescriptor(), new ActiveDirectoryConsoleConnectionConnectorDescriptor());
            AddDescriptor(new ConnectionSyncTypeDescriptor(), new ConnectionSyncConnectorDescriptor());
            AddDescriptor(new PlayListConnectionTypeDescriptor(), new PlayListConnectionConnectorDescriptor());
            AddDescriptor(new TerminalConsoleConnectionTypeDescriptor(), new TerminalConsoleConnectionConnectorDescriptor());
            AddDescriptor(new SpiceworksConnectionTypeDescriptor(), new SpiceworksConnectionConnectorDescriptor());
            AddDescriptor(new ShortcutConnectionTypeDescriptor(), new ShortcutConnectionConnectorDescriptor());
            AddDescriptor(new SplunkConnectionTypeDescriptor(), new SplunkConnectionConnectorDescriptor());
            AddDescriptor(new NativePortForwardConnectionTypeDescriptor(), new NativePortForwardConnectionConnectorDescriptor());
            AddDescriptor(new NativeSshTunnelConnectionTypeDescriptor(), new NativeSshTunnelConnectionConnectorDescriptor());
            AddDescriptor(new NativeSshShellConnectionTypeDescriptor(), new NativeSshShellConnectionConnectorDescriptor());
            AddDescriptor(new NativeTelnetConnectionTypeDescriptor(), new NativeTelnetConnectionConnectorDescriptor());
            AddDescriptor(new NativeSshKeyDashboardConnectionTypeDescriptor(), new NativeSshKeyDashboardConnectionConnectorDescriptor());
            AddDescriptor(new NativeSerialConnectionTypeDescriptor(), new NativeSerialConnectionConnectorDescriptor());
            AddDescriptor(new NativeFtpConnectionTypeDescriptor(), new NativeFtpConnectionConnectorDescriptor());
            AddDescriptor(new NativeTftpConnectionTypeDescriptor(), new NativeTftpConnectionConnectorDescriptor());
            AddDescriptor(new NativeScpConnectionTypeDescriptor(), new NativeScpConnectionConnectorDescriptor());
            AddDescriptor(new NativeSftpConnectionTypeDescriptor(), new NativeSftpConnectionConnectorDescriptor());
            AddDescriptor(new DataSourceConnectionTypeDescriptor(), new DataSourceConnectionConnectorDescriptor());
            AddDescriptor(new IDracConnectionTypeDescriptor(), new IDracConnectionConnectorDescriptor());
            AddDescriptor(new ILOConnectionTypeDescriptor(), new ILOConnectionConnectorDescriptor());
            AddDescriptor(new WebDavConnectionTypeDescriptor(), new WebDavConnectionConnectorDescriptor());
            AddDescriptor(new ProxyTunnelConnectionTypeDescriptor(), new ProxyTunnelConnectionConnectorDescriptor());
            AddDescriptor(new GoToAssistConnectionTypeDescriptor(), new GoToAssistConnectionConnectorDescriptor());
            AddDescriptor(new GoogleDriveConnectionTypeDescriptor(), new GoogleDriveConnectionConnectorDescriptor());
            AddDescriptor(new SmartFolderConnectionTypeDescriptor(), new SmartFolderConnectionConnectorDescriptor());
            AddDescriptor(new RepositoryConnectionTypeDescriptor(), new RepositoryConnectionConnectorDescriptor());
            AddDescriptor(new AzureBlobStorageConnectionTypeDescriptor(), new AzureBlobStorageConnectionConnectorDescriptor());
            AddDescriptor(new FileExplorerConnectionTypeDescriptor(), new FileExplorerConnectionConnectorDescriptor());
            AddDescriptor(new VMwareVmrcConnectionTypeDescriptor(), new VMwareVmrcConnectionConnectorDescriptor());
            AddDescriptor(new RDGatewayConsoleConnectionTypeDescriptor(), new RDGatewayConsoleConnectionConnectorDescriptor());
            AddDescriptor(new PamConnectionTypeDescriptor(), new PamConnectionConnectorDescriptor());
            AddDescriptor(new SMBConnectionTypeDescriptor(), new SMBConnectionConnectorDescriptor());
            AddDescriptor(new DaldevelGatewayTunnelConnectionTypeDescriptor(), new DaldevelGatewayTunnelConnectionConnectorDescriptor());
            // Registered with a null connector, so AddDescriptor adds only the type descriptor and
            // no connector of its own.
            AddDescriptor(new TemplateGroupConnectionTypeDescriptor(), null);
            AddDescriptor(new ScriptDashboardConnectionTypeDescriptor(), new ScriptDashboardConnectionConnectorDescriptor());
            AddDescriptor(new SplashtopDashboardConnectionTypeDescriptor(), new SplashtopDashboardConnectionConnectorDescriptor());
            AddDescriptor(new TN5250ConnectionTypeDescriptor(), new TN5250ConnectionConnectorDescriptor());

            // Runs after every built-in registration. Any descriptors registered from here come
            // after the built-ins of the same type, so Find tries them later.
            AddOnManager.Load();
            // Registers the RDP descriptor's installation paths globally once all types are in
            // place.
            InstallationPathManager.RegisterGlobalInstallationPaths(rdpConnectionTypeDescriptor.InstallationPathInfoList);
        }
    }
}
