using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What a synchronizer reads and writes on the entries it keeps: who created them, their
    /// status, their groups and their place under a parent.
    /// </summary>
    public partial class Connection
    {
        /// <summary>
        /// The ID of the synchronizer that created the entry; empty for an entry it no longer keeps
        /// or that was created otherwise.
        /// </summary>
        public string CreationSource { get; set; }

        /// <summary>
        /// The ID of the entry's status (expired ...); empty for none.
        /// </summary>
        public string Status { get; set; }

        public string StatusMessage { get; set; }

        public OfflineAction OfflineAction { get; set; }

        /// <summary>
        /// The repository the entry was last saved to.
        /// </summary>
        public string RepositoryID { get; set; }

        /// <summary>
        /// The entries kept inside this one, as older data sources keep sub-entries.
        /// </summary>
        public List<Connection> ChildrenLegacy { get; set; } = new List<Connection>();

        /// <summary>
        /// The entry whose ChildrenLegacy holds this one.
        /// </summary>
        [XmlIgnore]
        public Connection ParentLegacy { get; set; }

        [XmlIgnore]
        public bool IsChildLegacy => ParentLegacy != null;

        [XmlIgnore]
        public bool IsSubConnection => !string.IsNullOrEmpty(ParentID);

        /// <summary>
        /// The groups of an entry that stands in several, Group joined with ';'.
        /// </summary>
        [XmlIgnore]
        public string[] Groups => (Group ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries);

        public string GetNameExpanded(ConnectionEngine engine)
        {
            return VariableManager.ReplaceVariables(engine, Name, this, 0);
        }

        public void RemoveChildLegacy(Connection child)
        {
            ChildrenLegacy.RemoveAll(c => c.ID == child.ID);
            child.ParentLegacy = null;
        }
    }
}
