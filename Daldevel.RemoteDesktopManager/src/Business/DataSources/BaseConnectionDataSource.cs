using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// A data source of entries, as kept in the options. Its entries live in memory once loaded;
    /// an Xml data source reads and writes them in one local XML file (FileName). A file that
    /// does not exist yet holds no entries; saving creates it.
    /// </summary>
    public partial class BaseConnectionDataSource
    {
        private static readonly XmlSerializer contentSerializer = new XmlSerializer(typeof(XmlDataSourceContent));

        private readonly List<Connection> connections = new List<Connection>();

        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public DataSourceType DataSourceType { get; set; }

        /// <summary>
        /// The settings the data source keeps for everyone who uses it.
        /// </summary>
        public DataSourceSettings Settings { get; set; } = new DataSourceSettings();

        /// <summary>
        /// The XML file of the entries of an Xml data source.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The password that protects the data source's backups.
        /// </summary>
        public string BackupPassword { get; set; }

        [XmlIgnore]
        public bool IsLogged { get; protected set; }

        [XmlIgnore]
        public Connection[] Connections
        {
            get
            {
                lock (connections)
                {
                    return connections.ToArray();
                }
            }
        }

        /// <summary>
        /// The credentials the user keeps for the "my personal credentials" choice.
        /// </summary>
        [XmlIgnore]
        public Connection MyPersonalCredentials { get; set; }

        /// <summary>
        /// The privileged account the user keeps for the "my privileged account" choice.
        /// </summary>
        [XmlIgnore]
        public Connection MyPrivilegedAccount { get; set; }

        [XmlIgnore]
        public DataSourcePamSettings Pam { get; set; } = new DataSourcePamSettings();

        public virtual void Logoff()
        {
            this.IsLogged = false;
        }

        /// <summary>
        /// Logs off, writing the entries in memory to the store first when asked.
        /// </summary>
        public void Logoff(bool save)
        {
            if (save)
            {
                Save();
            }

            Logoff();
        }

        /// <summary>
        /// Reads the entries from the store, in place of those in memory.
        /// </summary>
        public void Load()
        {
            var content = new XmlDataSourceContent();

            if (DataSourceType == DataSourceType.Xml && File.Exists(FileName))
            {
                using var stream = File.OpenRead(FileName);
                content = (XmlDataSourceContent)contentSerializer.Deserialize(stream);
            }

            lock (connections)
            {
                connections.Clear();
                connections.AddRange(content.Connections ?? new Connection[0]);
            }

            MyPersonalCredentials = content.MyPersonalCredentials;
            MyPrivilegedAccount = content.MyPrivilegedAccount;
            Pam = content.Pam ?? new DataSourcePamSettings();
            IsLogged = true;
        }

        /// <summary>
        /// Writes every entry in memory to the store.
        /// </summary>
        public void Save()
        {
            if (DeferSave())
            {
                return;
            }

            if (DataSourceType != DataSourceType.Xml)
            {
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FileName)));

            var content = new XmlDataSourceContent
            {
                Connections = Connections,
                MyPersonalCredentials = MyPersonalCredentials,
                MyPrivilegedAccount = MyPrivilegedAccount,
                Pam = Pam
            };

            using var stream = File.Create(FileName);
            contentSerializer.Serialize(stream, content);
        }

        /// <summary>
        /// Adds the entry, or puts it in place of the entry of the same ID, and saves.
        /// </summary>
        public void SaveConnection(Connection connection)
        {
            lock (connections)
            {
                var index = connections.FindIndex(c => c.ID == connection.ID);

                if (index < 0)
                {
                    connections.Add(connection);
                }
                else
                {
                    connections[index] = connection;
                }
            }

            Save();
        }

        public DataSourceAttachments Attachment => new DataSourceAttachments(this);

        public DataSourceHandbook Handbook => new DataSourceHandbook(this);
    }
}
