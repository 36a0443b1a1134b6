using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One entry of a data source: a session, a group, a credential, a data entry ... Its kind is
    /// ConnectionType (and ConnectionSubType); the part of the entry its kind uses is one of the
    /// sub-objects, which are never null. Host, port and credentials of the session kinds are kept
    /// on the entry itself (Url, HostPort, UserName, Domain, Password).
    /// </summary>
    public partial class Connection
    {
        /// <summary>
        /// The credential IDs that name a way of finding credentials rather than a stored entry
        /// (default, my personal credentials, personal, none, inherited, parent, private vault
        /// search, PAM, my privileged account, linked host).
        /// </summary>
        private static readonly string[] staticCredentialIDs =
        {
            "0C0C8D0A-CE6D-40E7-84D0-343D488E2DBA", "9F3C3BCF-068A-4927-B996-CA52154CAE3B", "245A4245-48E7-4DF5-9C4C-11861D8E1F81",
            "B87B29D9-9239-4D7B-86D8-9B53DCD3BA9F", "1310CF82-6FAB-4B7A-9EEA-3E2E451CA2CF", "E2CC9029-CA3A-4308-BA54-16D5029BC8ED",
            "88E4BE76-4C5B-4694-AA9C-D53B7E0FE0DC", "56EDBCA3-E76A-457B-8F6A-6B78F3D084CE", "0BCD4B51-1E29-4FCF-9B01-15684E1FA033",
            "96F36952-FA6D-42DF-BB25-3316A9CD9498"
        };

        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        /// <summary>
        /// The folder path of the entry, parts joined by a backslash; for a group, its own path.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// The ID of the entry this one is a sub-entry of, if any.
        /// </summary>
        public string ParentID { get; set; }

        public ConnectionType ConnectionType { get; set; }

        public string ConnectionSubType { get; set; }

        public int SubMode { get; set; }

        /// <summary>
        /// The host (or, for web kinds, the address) of the entry.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// The port; 0 means none is set and the type's default applies.
        /// </summary>
        public int HostPort { get; set; }

        public HostSourceMode HostSourceMode { get; set; }

        public string UserName { get; set; }

        public string Domain { get; set; }

        public string Password { get; set; }

        public string Parameter { get; set; }

        public OTPInfo OTP { get; set; }

        public DataConnectionString ConnectionString { get; set; }

        public bool PromptCredentials { get; set; }

        /// <summary>
        /// Whether the entry may be opened again while a session of it is open.
        /// </summary>
        public bool AllowMultipleConnection { get; set; }

        /// <summary>
        /// The MAC address of the host's network card, which a wake-on-LAN packet names.
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        /// Where the wake-on-LAN packet is sent: a broadcast address of the host's network.
        /// </summary>
        public string WakeOnLanAddress { get; set; } = "255.255.255.255";

        public int WakeOnLanPort { get; set; } = 9;

        /// <summary>
        /// The ID of the credential entry (or one of the static credential IDs) the entry uses.
        /// </summary>
        public string CredentialConnectionID { get; set; }

        public string CredentialDynamicValue { get; set; }

        public string CredentialPrivateVaultSearchString { get; set; }

        public string PersonalConnectionID { get; set; }

        /// <summary>
        /// The ID of the PAM account whose credentials the entry uses.
        /// </summary>
        public string PamCredentialID { get; set; }

        /// <summary>
        /// Set on entries that come from an external repository; never stored.
        /// </summary>
        [XmlIgnore]
        public bool IsExternalRepository { get; set; }

        public CredentialsConnection Credentials { get; set; } = new CredentialsConnection();

        public DataEntryConnection DataEntry { get; set; } = new DataEntryConnection();

        public MetaInformation MetaInformation { get; set; } = new MetaInformation();

        public GroupDetails GroupDetails { get; set; } = new GroupDetails();

        public SessionToolConnection Tools { get; set; } = new SessionToolConnection();

        public DocumentConnection Document { get; set; } = new DocumentConnection();

        public VPNConnection VPN { get; set; } = new VPNConnection();

        public TerminalConnection Terminal { get; set; } = new TerminalConnection();

        public SyncConnection Sync { get; set; } = new SyncConnection();

        public PamConnection PAM { get; set; } = new PamConnection();

        public PamProviderConnection PAMProvider { get; set; } = new PamProviderConnection();

        public WebConnection Web { get; set; } = new WebConnection();

        public static bool IsStaticCredentialID(string credentialId)
        {
            return !string.IsNullOrEmpty(credentialId) && staticCredentialIDs.Contains(credentialId, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A deep copy with the same ID, so that changing it leaves the stored entry as it was.
        /// </summary>
        public Connection Copy()
        {
            var serializer = new XmlSerializer(typeof(Connection));
            using var writer = new StringWriter();
            serializer.Serialize(writer, this);
            using var reader = new StringReader(writer.ToString());
            var copy = (Connection)serializer.Deserialize(reader);
            copy.IsExternalRepository = IsExternalRepository;
            return copy;
        }

        public ScreenSize ScreenSize { get; set; }

        public ConnectionSecurityInfo Security { get; set; } = new ConnectionSecurityInfo();

        public EmbeddedDataInfo EmbeddedDataInfo { get; set; }

        public bool IsFavorite { get; set; }

        public string FavoritePath { get; set; }

        /// <summary>
        /// Where the entry is kept on a password hub, for an entry read from one.
        /// </summary>
        public ConnectionHub Hub { get; set; }

        public string IDString => ID.ToString();

        /// <summary>
        /// The entry's own folder: the first of the folders Group lists (separated by ';'), the
        /// others being shortcuts.
        /// </summary>
        public string GroupMain => Group?.Split(';')[0];

        /// <summary>
        /// A deep copy, under a new ID unless keepId; keepExternalRepository carries the
        /// external-repository mark, which is never stored.
        /// </summary>
        public Connection Clone(bool keepExternalRepository = true, bool keepId = false)
        {
            var clone = Copy();
            clone.IsExternalRepository = keepExternalRepository && IsExternalRepository;
            if (!keepId)
            {
                clone.ID = Guid.NewGuid();
            }

            return clone;
        }

        /// <summary>
        /// The entry's sub-entries in the engine, by name.
        /// </summary>
        public Connection[] GetChildrenSorted(ConnectionEngine engine)
        {
            return engine.Connections.Where(c => string.Equals(c.ParentID, IDString, StringComparison.OrdinalIgnoreCase)).OrderBy(c => c.Name, StringComparer.CurrentCultureIgnoreCase).ToArray();
        }
    }
}
